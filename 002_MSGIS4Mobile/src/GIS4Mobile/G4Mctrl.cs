namespace GIS4Mobile
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// The GeoSync control that frmWork hosts. This is its declared surface: the events frmWork
    /// answers, the sync file and SetGIS. The behaviour that raises the events comes later.
    /// </summary>
    public partial class G4Mctrl : System.Windows.Forms.UserControl
    {
        public delegate bool GetFilespecForLayerHandler(string featureName, out string layerSpec, out string filter);
        public delegate void VerifyTableHandler(string featureCode, object objFields, int imgCount);
        public delegate bool GetTableHandler(ref G4MFeatureTable table, string name, string theme, SyncLog sync);
        public delegate int GetFieldsHandler(ref ComboBox cBox, string strFeature, string strDefault);
        public delegate int GetFeaturesHandler(string strFeatureTypes, ref ComboBox cBox, string strDefault, bool bUseLayerNames);
        public delegate string DescribeFeatureHandler(ref List<myField> fields, ref List<string> geometry, string strFeature);
        public delegate string SelectFeatureHandler(SyncLog sync, int type, List<myField> lstG4MFlds);

        public event GetFilespecForLayerHandler GetFilespecForLayer;
        public event VerifyTableHandler VerifyTable;
        public event GetTableHandler GetTable;
        public event GetFieldsHandler GetFields;
        public event GetFeaturesHandler GetFeatures;
        public event DescribeFeatureHandler DescribeFeature;
        public event SelectFeatureHandler SelectFeature;

        public string strSyncfile = "";
        private string strGIS = "";
        private bool bUseLayerNames = false;

        public G4Mctrl()
        {
            InitializeComponent();
        }

        public void SetGIS(string gis, bool b)
        {
            strGIS = gis;
            bUseLayerNames = b;
        }
    }
}
