/*
 * Data holders for a named group of check entries, selected by default, with each entry carrying
 * its own checked flag, names, id and min/max bounds.
 */
using velranor.Model;
using System.Collections.Generic;
using System.Windows.Forms;

public class BrdCheckBoxItem
{
    /// <summary>
    /// 默认是选中的
    /// </summary>
    public bool isSel = true;
    public string name = string.Empty;
    public List<BrdDrcCheckItem> checks = new List<BrdDrcCheckItem>();
}
public class BrdDrcCheckItem
{
    public bool isChecked = true;
    public string name = string.Empty;
    public string en = string.Empty;
    public string id = string.Empty;
    /// <summary>
    /// Bounds are kept as text, not numbers.
    /// </summary>
    public string value_Min = string.Empty;
    public string value_Max = string.Empty;
    public bool canEdit = false;
    public int lavel = 0;
}
