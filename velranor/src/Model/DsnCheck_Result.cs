namespace velranor.Model
{
    /// <summary>
    /// 一键检视单项得结果
    /// </summary>
    public class DsnCheck_Result : BaseResultData
    {
        /// <summary>
        /// 应有
        /// </summary>
        public string RequiredValue = string.Empty;
        /// <summary>
        /// 实际
        /// </summary>
        public string ActualValue = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Comment = string.Empty;
        /// <summary>
        /// Location fields passed back unchanged so a result can be jumped to in the schematic,
        /// matching JumpToDsn.
        /// </summary>
        public string PagePos = string.Empty;
        public string PageName = string.Empty;
        public string ViewBox = string.Empty;
        public string Sch = string.Empty;
    }
}
