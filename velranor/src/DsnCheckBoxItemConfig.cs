/*
 * Keeps one shared list of check items parsed from a JSON text file under the app's Config folder.
 * Load must run first; until then the list is empty. Callers then toggle entries by Chinese or
 * English name, filter them by checked state and look them up by id.
 */
using velranor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using velranor;

/// <summary>
/// 对象项目配置信息
/// </summary>
public class DsnCheckBoxItemConfig : Singleton<DsnCheckBoxItemConfig>
{
    private List<DsnCheckBoxItem> checkConfig = new List<DsnCheckBoxItem>();

    private List<DsnCheckBoxItem> dealConfig = new List<DsnCheckBoxItem>();
    private string DsnCheckItemListPath = velranor.Global.GetAppDirectory() + @"\Config\DsnCheckItemList.txt";

    public List<DsnCheckBoxItem> checkConfigList
    {
        get { return checkConfig; }
    }

    public void Load()
    {
        string checkItemStr = FileHelper.FileToString(DsnCheckItemListPath, Encoding.UTF8);
        // Replaces the list wholesale, so states set earlier through SetChecked are lost on
        // reload.
        checkConfig = JsonHelper.FromJSON<List<DsnCheckBoxItem>>(checkItemStr);        
        for (int i = 0; i < checkConfig.Count(); i++)
        {
            // Every entry starts checked whatever the file holds; 1 equals
            // (int)CheckState.Checked, the same form SetChecked stores.
            checkConfig[i].isChecked = 1;
        }
    }

    /// <summary>
    /// 获取指定状态的列表
    /// </summary>
    /// <param name="isCheck"></param>
    /// <returns></returns>
    public List<DsnCheckBoxItem> CheckedList(int isCheck){
        return checkConfig.Where(r => r.isChecked == isCheck).ToList();
    }

    public string[] GetListByLang()
    {

        // Any Lang other than "ch", in any letter case, gives English names; the names are read
        // through Global.DsnCheckItemCfg.
        if (velranor.Global.AppCfg.Lang.ToLower() == "ch")
        {
            return velranor.Global.DsnCheckItemCfg.checkConfigList.Select(x => x.ch).ToArray();
        }
        else
        {
            return velranor.Global.DsnCheckItemCfg.checkConfigList.Select(x => x.en).ToArray();
        }
        
    }

    public void SetChecked(string name, CheckState isCheck)
    {
        // Takes the first entry whose Chinese or English name equals name; with no match Find
        // returns null and this line throws.
        checkConfig.Find(r => (r.ch==name || r.en == name)).isChecked = (int)isCheck;
    }

    public int getCheckItemIdByName(string name)
    {
        // The string id is parsed, e.g. "12" gives 12; a non-numeric id throws FormatException.
        return Convert.ToInt32(checkConfig.Find(r => (r.ch == name || r.en == name)).id);
    }

    public DsnCheckBoxItem GetCheckItemByid(string id)
    {
        return checkConfig.Find(r => (r.id == id));
    }


    public DsnErrorRootItem GetErrorRootItem(string id)
    {
        var item = GetCheckItemByid(id);
        // An unknown id yields an empty item rather than null.
        if (item == null)
        {
            return new DsnErrorRootItem();
        }

        var result = new DsnErrorRootItem();
        result.id = item.id;
        result.ch = item.ch;
        result.en = item.en;
        result.canDeal = item.canDeal;
        result.data = item.data;
        return result;
    }

    public List<DsnCheckBoxItem> GetCheckListById(string id)
    {
        // Unlike GetCheckItemByid, returns every entry sharing the id.
        return checkConfig.Where(x => x.id == id).ToList();
    }
}

public class DsnCheckBoxItem
{
    public string canDeal { get; set; }
    public string id { get; set; }
    public string ch { get; set; }

    public string en { get; set; }
    public int isChecked { get; set; }

    public string data { get; set; }

}
