/*
 * Tracks design-check results for each connected client, keyed by client port. OneKeyCheckItemList
 * starts a check: it marks the port CheckStart, clears that port's old results and sends the
 * enabled check items to the client. OnKeyCheckItem_Result handles each reported error: it marks
 * the port Checking, stores the error and, for the first error of an id, adds a root item from
 * configuration before adding the node to the view. OnKeyCheckItem_EndResult then marks CheckEnd
 * and reports the count. Errors and roots for all ports share two lists filtered by ClientPort,
 * while CheckDic holds each port's state, and DestroyCtr drops both for a closing port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using velranor.Model;
using velranor.View;

namespace velranor.Controller
{
    class DsnCheckItemCtr : BaseCtr
    {
        /// <summary>
        /// Child errors from every client in one list; each entry's ClientPort says which client it
        /// belongs to.
        /// </summary>
        List<Model.DsnCheck_Result> _ErrorChildList = new List<Model.DsnCheck_Result>();

        /// <summary>
        /// OnKeyCheckChangeWaiveDrc adds at most one root per error id and port. Roots are removed
        /// by DelRoot, AutoDealwith_EndResult and ClearCheckDataListByPort.
        /// </summary>
        List<DsnErrorRootItem> _ErrorRootList = new List<DsnErrorRootItem>();

        /// <summary>
        /// Check state per client port. SetCheckState inserts or overwrites entries, and DestroyCtr
        /// removes them.
        /// </summary>
        Dictionary<int, CheckItemState> CheckDic = new Dictionary<int, CheckItemState>();

        public override void DestroyCtr(int ClientPort)
        {
            ClearCheckDataListByPort(ClientPort);
            CheckDic.Remove(ClientPort);
        }

        /// <summary>
        /// Returns None when there is no current client. Otherwise TryGetValue writes the stored
        /// state, or the enum's default value when the port has no entry.
        /// </summary>
        public CheckItemState IsCheckState
        {
            get
            {
                CheckItemState result = CheckItemState.None;
                if (Global.CurClient == null)
                    return result;
                CheckDic.TryGetValue(Global.CurClient.Port, out result);
                return result;
            }
        }

        /// <summary>
        /// Inserts or overwrites, with the same effect as assigning CheckDic[port] = state.
        /// </summary>
        public void SetCheckState(int port, CheckItemState state)
        {
            CheckItemState temp = CheckItemState.None;
            bool ret = CheckDic.TryGetValue(port, out temp);
            if (ret)
                CheckDic[port] = state;
            else
                CheckDic.Add(port, state);
        }

        /// <summary>
        /// Returns a new filtered copy for the current client, so changing the returned list does
        /// not change the stored errors. Global.CurClient must be set.
        /// </summary>
        public List<DsnCheck_Result> ErrorChildList()
        {
            List<DsnCheck_Result> list = _ErrorChildList.Where(x => x.ClientPort == Global.CurClient.Port).ToList();
            return list;
        }

        public List<DsnErrorRootItem> ErrorRootList
        {
            get
            {
                return _ErrorRootList.Where(x => x.ClientPort == Global.CurClient.Port).ToList();
            }
        }

        /// <summary>
        /// Removes at most one root, the last matching one found by the backward scan, and only
        /// once no child errors with that id remain for the port.
        /// </summary>
        public void DelRoot(string id,int clientPort)
        {
            // A root is removed when no child error with this id remains for its port.
            List<Model.DsnCheck_Result> list = _ErrorChildList.Where(x => x.id == id && x.ClientPort == clientPort).ToList();
            if (list.Count == 0)
            {
                for (int i = _ErrorRootList.Count - 1; i >= 0; i--)
                {
                    if (_ErrorRootList[i].id == id &&  _ErrorRootList[i].ClientPort == clientPort )
                    {
                        _ErrorRootList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the child entry. Call DelRoot afterwards so the root goes away once its
        /// last child is gone.
        /// </summary>
        public void DelErrorData(DsnCheck_Result result)
        {
            _ErrorChildList.Remove(result);
        }
        
        /// <summary>
        /// Matches on page position, page name, id and the current client's port, and returns null
        /// if nothing matches.
        /// </summary>
        public DsnCheck_Result GetErrorData(string PagePos, string PageName, string id)
        {
            return _ErrorChildList.Find(x => x.PagePos == PagePos
                    && x.PageName == PageName
                    && x.id == id && x.ClientPort == Global.CurClient.Port);
        }

        /// <summary>
        /// 自动处理功能
        /// </summary>
        public void AutoDealwith(string id)
        {
            // Looks the id up in the configuration, not in the current error lists. Only items
            // whose canDeal is "1" are sent for automatic handling.
            DsnErrorRootItem DsnErrorItem = Global.DsnCheckItemCfg.GetErrorRootItem(id);
            
            if (DsnErrorItem.canDeal == "1")
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("ProjectPath", Global.CurClient.FileName);
                dic.Add(DsnErrorItem.id, "1");
                // For id "X" the client receives {"ProjectPath": current file, "X": "1"}.
                Global.SendCmdToClient<Dictionary<string, string>>(EDAClientCmd.AutoDealwithDsn, dic);
            }
        }

        //自动处理功能返回
        public void AutoDealwith_EndResult(BaseResultData data)
        {
            // ToList takes a snapshot, so removing from _ErrorChildList inside the loop does not
            // disturb the iteration.
            List<Model.DsnCheck_Result> list = _ErrorChildList.Where(x => x.id == data.id && x.ClientPort == data.ClientPort ).ToList();
            for (int i = 0; i < list.Count; i++ )
            {
                _ErrorChildList.Remove(list[i]);
            }
            DsnErrorRootItem DsnItem = _ErrorRootList.Find(x => x.id == data.id && x.ClientPort == data.ClientPort);
            // If no root matches, Find returns null, and List.Remove(null) returns false without
            // throwing.
            _ErrorRootList.Remove(DsnItem);
            Global.SendViewCmdByPort(ViewCmd.AutoDealwith_GridView_Node_Update, data.ClientPort, data.id);
        }

        //////////////一键检查///////////////////


        /// <summary>
        /// 清空出错列表
        /// </summary>
        public void ClearCheckDataListByPort(int Port)
        {
            // Iterating backwards keeps removals from shifting elements that have not been visited
            // yet.
            for (int i = _ErrorChildList.Count - 1; i >= 0; i--)
            {
                if (_ErrorChildList[i].ClientPort == Port)
                {
                    _ErrorChildList.Remove(_ErrorChildList[i]);
                }
            }
            for (int i = _ErrorRootList.Count - 1; i >= 0; i--)
            {
                if (_ErrorRootList[i].ClientPort == Port)
                {
                    _ErrorRootList.Remove(_ErrorRootList[i]);
                }
            }
        }

   

        /// <summary>
        /// 开始一键检查
        /// </summary>
        public void OneKeyCheckItemList()
        {
            // The state is set and old results are cleared before the request goes out, so results
            // from this run are not mixed with earlier ones.
            SetCheckState(Global.CurClient.Port, CheckItemState.CheckStart);
            ClearCheckDataListByPort(Global.CurClient.Port);
            //向客户端发送 开始一键检查
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ProjectPath", Global.CurClient.FileName);
            List<DsnCheckBoxItem> list = Global.DsnCheckItemCfg.CheckedList(1);//检查类型为1 方便某项无错误，发送取消时不需要判断，无论取消还是未取消的，都可以接下去
            for (int i=0;i<list.Count;i++) {
                DsnCheckBoxItem item = list[i];
                // Dictionary.Add throws on a duplicate key, so no checked item id may repeat or
                // equal "ProjectPath".
                dic.Add(item.id, item.data );
            }
            Global.SendCmdToClient<Dictionary<string, string>>(EDAClientCmd.DsnCheck, dic);
        }
       
        //开始结果返回查找对应error根下添加子节点
        public void OnKeyCheckItem_Result(Model.DsnCheck_Result result)
        {
            // Every arriving result sets the port to Checking, so a CheckStart state changes as
            // soon as the first error comes in.
            SetCheckState(result.ClientPort, CheckItemState.Checking);
            _ErrorChildList.Add(result);
            OnKeyCheckChangeWaiveDrc(result);

        }

        ////结果返回改变waiveDrc的状态
        public void OnKeyCheckChangeWaiveDrc(Model.DsnCheck_Result result)
        {
            DsnErrorRootItem DsnErrorItem = _ErrorRootList.Find(x => x.id == result.id && x.ClientPort == result.ClientPort);
            if (DsnErrorItem == null)//检查到第一个错误时，生成的出错总数下会添加对应的Root
            {
                //新加出错总数对应的根
                DsnErrorRootItem temp = Global.DsnCheckItemCfg.GetErrorRootItem(result.id);
                temp.ClientPort = result.ClientPort;
                _ErrorRootList.Add(temp);
                // The root is sent to the view before the node, so the node has a parent to attach
                // to.
                Global.SendViewCmdByPort(ViewCmd.OneKeyCheckItem_GridView_Root_Add, result.ClientPort, temp);
            }
            Global.SendViewCmdByPort(ViewCmd.OneKeyCheckItem_GridView_Node_Add, result.ClientPort, result);
        }

        //结果返回结束
        public void OnKeyCheckItem_EndResult(int port)
        {
            // The port is marked CheckEnd before the completion command is sent to the view.
            SetCheckState(port, CheckItemState.CheckEnd);
            // The count passed is this port's number of errors.
            Global.SendViewCmdByPort(ViewCmd.OneKeyCheckItem_Complete, port, _ErrorChildList.Count(x => x.ClientPort == port));
        }

        //取消一键检查 发送
        public void OnCancelOnKeyCheck()
        {
            object info = new HttpIdInfo<string>(Global.CurClient.FileName);
            Global.SendCmdToClient(EDAClientCmd.DsnCancel, info);
            // The state is reset locally right after sending, without waiting for the client's
            // reply.
            SetCheckState(Global.CurClient.Port, CheckItemState.None);
        }

        //取消一键检查 接收
        public void OnCancelOnKeyCheck_Result(BaseResultData data)
        {
        }

        public void JumpToDsn(string sch, string PagePos, string PageName, string Id, string viewBox)
        {
            //跳转
            JumpToDsn JumpObj = new JumpToDsn();
            JumpObj.ProjectPath = Global.CurClient.FileName;
            JumpObj.PageName = PageName;
            JumpObj.Sch = sch;
            JumpObj.PagePos = PagePos;
            JumpObj.Id = Id;
            JumpObj.ViewBox = viewBox;
            Global.SendCmdToClient<JumpToDsn>(EDAClientCmd.JumpToDsn, JumpObj);
        }

        /// <summary>
        /// Same as the overload above, but it targets the project and client stored in status
        /// rather than the current client.
        /// </summary>
        public void JumpToDsn(FileStatus status,string sch, string PagePos, string PageName, string Id, string viewBox)
        {
            //跳转
            JumpToDsn JumpObj = new JumpToDsn();
            JumpObj.ProjectPath = status.FileName;
            JumpObj.PageName = PageName;
            JumpObj.Sch = sch;
            JumpObj.PagePos = PagePos;
            JumpObj.Id = Id;
            JumpObj.ViewBox = viewBox;
            Global.SendCmdToClient<JumpToDsn>(status.client,EDAClientCmd.JumpToDsn, JumpObj);
        }
    }
}
