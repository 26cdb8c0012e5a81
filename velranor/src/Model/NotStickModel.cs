/*
 * Data models exchanged with the design tool and the UI for BOM generation, BOM viewing, part
 * placement, file status and jumps to a design location. Most fields default to empty strings, -1
 * or empty lists. GenerateBOM_Result_Item is shared by the BOM popup data and the three result
 * groups of GenerateBOM_EndResult. FileStatus is filled from client messages and carries the
 * Client that sent it.
 */
using velranor.Servers;
using System;
using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// Bom表对应弹出的窗口的数据
    /// </summary>
    public class BomItemPageData
    {
        /// <summary>
        /// Bom名称
        /// </summary>
        public string BomName = string.Empty;
        /// <summary>
        /// Bom标记 如果返回-1 代表是无Bom名称
        /// </summary>
        public long BomId = -1;
        /// <summary>
        /// 当前的组件的面板端口 只用于放置元器件
        /// </summary>
        public int Port = -1;
        /// <summary>
        /// Items shown in the BOM popup, the same item type the BOM generation result groups use.
        /// </summary>
        public List<GenerateBOM_Result_Item> BomItemList = new List<GenerateBOM_Result_Item>();
    }

    /// <summary>
    /// 设置界面的操作返回
    /// </summary>
    public class SetPlaceReturnResult
    {
        /// <summary>
        /// Empty by default, so an unset ErrInfo reads as no error text.
        /// </summary>
        public string ErrInfo = string.Empty;
    }

    /// <summary>
    /// 进去Bom视图的数据
    /// </summary>
    public class EnterBomViewMode
    {
        public string ProjectPath = string.Empty;
        /// <summary>
        /// Stick here is a list of plain strings, unlike GenerateBOM_EndResult.Stick, which holds
        /// full result items.
        /// </summary>
        public List<string> Stick = new List<string>();
    }   

    public class FileStatus
    {
        public string Status = string.Empty;
        public int Port = -1;
        /// <summary>
        /// Defaults to a new Client; ClientHandler replaces it with the connection the status
        /// arrived on.
        /// </summary>
        public Client client = new Client();
        public string Pid = string.Empty;
        /// <summary>
        /// FieldName holds the part number and part name field keys as a FieldConfig, not a single
        /// name.
        /// </summary>
        public FieldConfig FieldName = new FieldConfig();
        public int index = -1;
        public string FileName = string.Empty;
        public string Guid = string.Empty;
        /// <summary>
        /// 主要用于布线打开的组件计算差异化
        /// </summary>
        public string PinCount = string.Empty;
    }

    public class FieldConfig
    {
        public string partNum = string.Empty;
        public string partName = string.Empty;
    }

    /// <summary>
    /// The key fields name which part fields to read as part number and part name when building the
    /// BOM.
    /// </summary>
    public class GenerateBOM
    {
        public string ProjectPath = string.Empty;
        public string PartNumberKey = string.Empty;
        public string PartNameKey = string.Empty;
    }

    /// <summary>
    /// Carries the same PagePos, PageName, ViewBox and Sch fields as DsnCheck_Result, plus
    /// ProjectPath and Id.
    /// </summary>
    public class JumpToDsn
    {
        public string ProjectPath = string.Empty;
        public string PagePos = string.Empty;
        public string PageName = string.Empty;
        public string Id = string.Empty;
        public string ViewBox = string.Empty;
        public string Sch = string.Empty;
    }

    public class GenerateBOM_EndResult
    {
        /// <summary>
        /// 绑定了BOM名的
        /// </summary>
        public List<GenerateBOM_Result_Item> Stick = new List<GenerateBOM_Result_Item>();
        /// <summary>
        /// 未绑定BOM名称的
        /// </summary>
        public List<GenerateBOM_Result_Item> NotStick = new List<GenerateBOM_Result_Item>();
        /// <summary>
        /// 没有 PartNumber字段的
        /// </summary>
        public List<GenerateBOM_Result_Item> NotPartNumber = new List<GenerateBOM_Result_Item>();
    }

    /// <summary>
    /// Pin count is kept as a string, like FileStatus.PinCount, so no numeric parsing happens in
    /// the model.
    /// </summary>
    public class GenerateBOM_Result_Item
    {
        /// <summary>
        /// 端口
        /// </summary>
        public int port = -1;
        /// <summary>
        /// 文件名 包含扩展名
        /// </summary>
        public string fileName = string.Empty;
        /// <summary>
        /// 在哪些bom中
        /// </summary>
        public List<string> InBomName = new List<string>();
        /// <summary>
        /// 零件编号
        /// </summary>
        public string PartNumber = string.Empty;
        /// <summary>
        /// 参数
        /// </summary>
        public string Value = string.Empty;
        /// <summary>
        /// 编号
        /// </summary>
        public string PartRef = string.Empty;
        /// <summary>
        /// 零件名称
        /// </summary>
        public string PartName = string.Empty;
        /// <summary>
        /// 封装
        /// </summary>
        public string PCBFootprint = string.Empty;
        /// <summary>
        /// 管脚数
        /// </summary>
        public string PinNumber = string.Empty;
    }
}
