/*
 * Result and parameter shapes for schematic work: open projects and their pages, module part and
 * net data, market module paths and ids, package choices, the port-or-offpage placement flag, and
 * items to paste into a project. Most fields are strings or string lists, including numeric values
 * such as pin counts and prices, which stay text here.
 */
using System;
using System.Collections.Generic;

namespace velranor.Model
{
    //原来CS中的类
    public class GetActiveProPagesItem
    {
        public string ProjectPath = String.Empty;

        /// <summary>
        /// One item per open project, holding its open page names; GetActiveProPages_EndResult.Open
        /// collects the items.
        /// </summary>
        public List<string> Pages = new List<string>();
    }

    //原来CS中的类
    //获取当前环境中打开的工程及工程下的所有已打开原理图页面
    public class GetActiveProPages_EndResult
    {
        public List<GetActiveProPagesItem> Open = new List<GetActiveProPagesItem>();
    }

    /// <summary>
    /// One part on a module, with Id, Ref and Package all kept as strings.
    /// </summary>
    public class partCell
    {
        public string Id = String.Empty;
        public string Ref = String.Empty;
        public string Package = String.Empty;
    }

    public class PlaceDSNModuleData
    {
        public string dsnBmpPath = String.Empty;

        public string dsnDatPath = String.Empty;

        /// <summary>
        /// sumPins and price are strings rather than numbers, as are the two ids that follow.
        /// </summary>
        public string sumPins = String.Empty;

        public string price = String.Empty;

        public string uploadResId = String.Empty;

        public string uploadUserId = String.Empty;

        public string pcbBmpPath = String.Empty;

        public string pcbDatPath = String.Empty;

        public string selfModule = string.Empty;
    }

    public class SelectModule_EndResult
    {
        //原理图模块背景图地址
        public string dsnBmpPath = String.Empty;
        //原理图模块描述数据文件
        public string dsnDatPath = String.Empty;
        //原理图上带的所有器件
        public List<partCell> Part = new List<partCell>();
        //原理图上带的所有网络编号
        public List<string> Wire = new List<string>();
        //原理图上带的所有index值
        public List<string> Keys = new List<string>();
        //此库上传要用/该模块PIN数
        public string sumPins = String.Empty;
        //原创作者上传的库的PIN数
        public string selfPins = String.Empty;
        //原创作者上传的库的费用
        public string copyPrice = String.Empty;
    }

    //原来CS中的类
    //功能性管理
    public class FunctionalManagement_EndResult
    {
        //当前已经通过共用databasepartpick创建的模块个数
        public long FunctionalNumber = -1;
    }

    public class GetMarketModuleDataReturn
    {
        //PCB模块背景图地址
        public string pcbBmpPath = String.Empty;
        //PCB模块描述数据文件
        public string pcbDatPath = String.Empty;

        //PCB模块描述数据layoutEn是否包含g2ds和g2ss,标记是否可以被放置
        public string layoutEn = string.Empty;
    }

    
    
    public class GetMarketResPath
    {
        //下载模块资源所用的资源ID,在process_get_dsn_module_copy_giveid201中返回
        public string ResId = String.Empty;
        //datPath用于放置
        public string DatPath = String.Empty;
    }

    //下载市场模块所用的唯一ID
    public class GetSeleId
    {
        /// <summary>
        /// UserId is text, like the other ids in this file.
        /// </summary>
        public string UserId = String.Empty;
    }

    public class DsnPackageInfo
    {
        public int selectFlag = 0;
        public int index = -1;
        /// <summary>
        /// Each item entry is a string-to-string map; selectFlag starts at 0 and index at -1.
        /// </summary>
        public List<Dictionary<string,string>> item = new List<Dictionary<string, string>>();
        public List<string> pdfList = new List<string>();
    }

    //调用CaptureCIS.exe原理图设置标志位,符号放置为PORT还是OFFPAGE
    public class SetPlacePortOrOffpageType
    {
        /// <summary>
        /// A plain int rather than an enum, starting at 0.
        /// </summary>
        public int Type = 0;
    }

    //设置在原理图粘贴的数据结构
    public class SetToStick
    {
        public string ProjectPath = string.Empty;
        /// <summary>
        /// GenerateBOM_Result_Item entries to paste into the project at ProjectPath.
        /// </summary>
        public List<GenerateBOM_Result_Item> item = new List<GenerateBOM_Result_Item>();
    }
}
