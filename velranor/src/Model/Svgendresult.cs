using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using EDA_Frame;
namespace velranor.Model
{
    //原来的数据结构以及方法函数:CreateSVG
    public class CreateSVGModel
    {
        /// <summary>
        /// 原理图工程路径
        /// </summary>
        public string ProjectPath = String.Empty;
    }
    //原来的数据结构:CreateSVG_EndResult
    public class CreateSVG_EndResult : BaseResultData
    {
        //原理图器件描述 SVG文件路径
        public string SVGPath = String.Empty;

        //原理图SVG器件预览 bmp文件路径
        public string PreviewPic = String.Empty;
    }

}
