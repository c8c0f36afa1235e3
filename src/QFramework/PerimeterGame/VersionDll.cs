/*
 * JSON shapes for the version service. VersionDll is the response data, and its verInfo string
 * holds a serialised VersionInfoDll naming the download url, tag and files; its LinksItem entries
 * are flattened by FnSavePostInfo.
 */
using System.Collections.Generic;

namespace QFramework.PerimeterGame
{
    public class LinksItem 
    {
        public string name { get; set; }
        public string icon { get; set; }
        public string link { get; set; }
    }

    public class VersionDll
    {
        public string ver { get; set; }
        public string verInfo { get; set; }
        public int ad { get; set; }
        public  List<LinksItem> links { get; set; }
        

    }

    public class VersionInfoDll
    {
        public string url { get; set; }
        public string tag { get; set; }
        public List<string> hotfixfiles { get; set;}
        public int showgamebox { get; set; }
        public int adtype { get; set; }

    }
}
