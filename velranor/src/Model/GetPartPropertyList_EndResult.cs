/*
 * Carries two string lists, PartNameProperty and PartNumberProperty, both empty until filled.
 */
using System.Collections.Generic;

namespace velranor.Model
{
    public class GetPartPropertyList_EndResult
    {
        public List<string> PartNameProperty = new List<string>();

        public List<string> PartNumberProperty = new List<string>();

    }

}
