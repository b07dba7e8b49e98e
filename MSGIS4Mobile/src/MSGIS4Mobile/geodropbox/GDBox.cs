using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace MSGIS4Mobile.geodropbox {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GDBoxSoap", Namespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx")]
    public partial class GDBox : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetFeaturesSinceDateStringOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeaturesSinceDateStringMaxRecOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFeaturesSinceDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDeletedFeaturesSinceDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMaxTimeStampInThemeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMinTimeStampInThemeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNumberOfFeaturesInTimeSpanOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGUIDListInTimeSpanOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveOrUpdateFeatureOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateAttributesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteFeatureOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveOrUpdateImageOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListThemesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DescribeThemeOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public GDBox() {
            this.Url = MSGIS4Mobile.Properties.Settings.Default.MSGIS4Mobile_geodropbox_GDBox;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GetFeaturesSinceDateStringCompletedEventHandler GetFeaturesSinceDateStringCompleted;
        
        /// <remarks/>
        public event GetFeaturesSinceDateStringMaxRecCompletedEventHandler GetFeaturesSinceDateStringMaxRecCompleted;
        
        /// <remarks/>
        public event GetFeaturesSinceDateCompletedEventHandler GetFeaturesSinceDateCompleted;
        
        /// <remarks/>
        public event GetDeletedFeaturesSinceDateCompletedEventHandler GetDeletedFeaturesSinceDateCompleted;
        
        /// <remarks/>
        public event GetMaxTimeStampInThemeCompletedEventHandler GetMaxTimeStampInThemeCompleted;
        
        /// <remarks/>
        public event GetMinTimeStampInThemeCompletedEventHandler GetMinTimeStampInThemeCompleted;
        
        /// <remarks/>
        public event GetNumberOfFeaturesInTimeSpanCompletedEventHandler GetNumberOfFeaturesInTimeSpanCompleted;
        
        /// <remarks/>
        public event GetGUIDListInTimeSpanCompletedEventHandler GetGUIDListInTimeSpanCompleted;
        
        /// <remarks/>
        public event SaveOrUpdateFeatureCompletedEventHandler SaveOrUpdateFeatureCompleted;
        
        /// <remarks/>
        public event UpdateAttributesCompletedEventHandler UpdateAttributesCompleted;
        
        /// <remarks/>
        public event DeleteFeatureCompletedEventHandler DeleteFeatureCompleted;
        
        /// <remarks/>
        public event GetImageCompletedEventHandler GetImageCompleted;
        
        /// <remarks/>
        public event SaveOrUpdateImageCompletedEventHandler SaveOrUpdateImageCompleted;
        
        /// <remarks/>
        public event ListThemesCompletedEventHandler ListThemesCompleted;
        
        /// <remarks/>
        public event DescribeThemeCompletedEventHandler DescribeThemeCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetFeaturesSinceDateString", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetFeaturesSinceDateString(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, string SinceDate) {
            object[] results = this.Invoke("GetFeaturesSinceDateString", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        BboxMinX,
                        BboxMinY,
                        BboxMaxX,
                        BboxMaxY,
                        SinceDate});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetFeaturesSinceDateStringAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, string SinceDate) {
            this.GetFeaturesSinceDateStringAsync(UserID, UserPWord, Theme, FeatureFormat, CS, BboxMinX, BboxMinY, BboxMaxX, BboxMaxY, SinceDate, null);
        }
        
        /// <remarks/>
        public void GetFeaturesSinceDateStringAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, string SinceDate, object userState) {
            if ((this.GetFeaturesSinceDateStringOperationCompleted == null)) {
                this.GetFeaturesSinceDateStringOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeaturesSinceDateStringOperationCompleted);
            }
            this.InvokeAsync("GetFeaturesSinceDateString", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        BboxMinX,
                        BboxMinY,
                        BboxMaxX,
                        BboxMaxY,
                        SinceDate}, this.GetFeaturesSinceDateStringOperationCompleted, userState);
        }
        
        private void OnGetFeaturesSinceDateStringOperationCompleted(object arg) {
            if ((this.GetFeaturesSinceDateStringCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeaturesSinceDateStringCompleted(this, new GetFeaturesSinceDateStringCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetFeaturesSinceDateStringMaxRec", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetFeaturesSinceDateStringMaxRec(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, string SinceDate, int MaxRec) {
            object[] results = this.Invoke("GetFeaturesSinceDateStringMaxRec", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        BboxMinX,
                        BboxMinY,
                        BboxMaxX,
                        BboxMaxY,
                        SinceDate,
                        MaxRec});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetFeaturesSinceDateStringMaxRecAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, string SinceDate, int MaxRec) {
            this.GetFeaturesSinceDateStringMaxRecAsync(UserID, UserPWord, Theme, FeatureFormat, CS, BboxMinX, BboxMinY, BboxMaxX, BboxMaxY, SinceDate, MaxRec, null);
        }
        
        /// <remarks/>
        public void GetFeaturesSinceDateStringMaxRecAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, string SinceDate, int MaxRec, object userState) {
            if ((this.GetFeaturesSinceDateStringMaxRecOperationCompleted == null)) {
                this.GetFeaturesSinceDateStringMaxRecOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeaturesSinceDateStringMaxRecOperationCompleted);
            }
            this.InvokeAsync("GetFeaturesSinceDateStringMaxRec", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        BboxMinX,
                        BboxMinY,
                        BboxMaxX,
                        BboxMaxY,
                        SinceDate,
                        MaxRec}, this.GetFeaturesSinceDateStringMaxRecOperationCompleted, userState);
        }
        
        private void OnGetFeaturesSinceDateStringMaxRecOperationCompleted(object arg) {
            if ((this.GetFeaturesSinceDateStringMaxRecCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeaturesSinceDateStringMaxRecCompleted(this, new GetFeaturesSinceDateStringMaxRecCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetFeaturesSinceDate", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetFeaturesSinceDate(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, System.DateTime SinceDate) {
            object[] results = this.Invoke("GetFeaturesSinceDate", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        BboxMinX,
                        BboxMinY,
                        BboxMaxX,
                        BboxMaxY,
                        SinceDate});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetFeaturesSinceDateAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, System.DateTime SinceDate) {
            this.GetFeaturesSinceDateAsync(UserID, UserPWord, Theme, FeatureFormat, CS, BboxMinX, BboxMinY, BboxMaxX, BboxMaxY, SinceDate, null);
        }
        
        /// <remarks/>
        public void GetFeaturesSinceDateAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, double BboxMinX, double BboxMinY, double BboxMaxX, double BboxMaxY, System.DateTime SinceDate, object userState) {
            if ((this.GetFeaturesSinceDateOperationCompleted == null)) {
                this.GetFeaturesSinceDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFeaturesSinceDateOperationCompleted);
            }
            this.InvokeAsync("GetFeaturesSinceDate", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        BboxMinX,
                        BboxMinY,
                        BboxMaxX,
                        BboxMaxY,
                        SinceDate}, this.GetFeaturesSinceDateOperationCompleted, userState);
        }
        
        private void OnGetFeaturesSinceDateOperationCompleted(object arg) {
            if ((this.GetFeaturesSinceDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFeaturesSinceDateCompleted(this, new GetFeaturesSinceDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetDeletedFeaturesSinceDate", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDeletedFeaturesSinceDate(string UserID, string UserPWord, string Theme, System.DateTime SinceDate) {
            object[] results = this.Invoke("GetDeletedFeaturesSinceDate", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        SinceDate});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDeletedFeaturesSinceDateAsync(string UserID, string UserPWord, string Theme, System.DateTime SinceDate) {
            this.GetDeletedFeaturesSinceDateAsync(UserID, UserPWord, Theme, SinceDate, null);
        }
        
        /// <remarks/>
        public void GetDeletedFeaturesSinceDateAsync(string UserID, string UserPWord, string Theme, System.DateTime SinceDate, object userState) {
            if ((this.GetDeletedFeaturesSinceDateOperationCompleted == null)) {
                this.GetDeletedFeaturesSinceDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDeletedFeaturesSinceDateOperationCompleted);
            }
            this.InvokeAsync("GetDeletedFeaturesSinceDate", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        SinceDate}, this.GetDeletedFeaturesSinceDateOperationCompleted, userState);
        }
        
        private void OnGetDeletedFeaturesSinceDateOperationCompleted(object arg) {
            if ((this.GetDeletedFeaturesSinceDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDeletedFeaturesSinceDateCompleted(this, new GetDeletedFeaturesSinceDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetMaxTimeStampInTheme", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetMaxTimeStampInTheme(string UserID, string UserPWord, string Theme) {
            object[] results = this.Invoke("GetMaxTimeStampInTheme", new object[] {
                        UserID,
                        UserPWord,
                        Theme});
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public void GetMaxTimeStampInThemeAsync(string UserID, string UserPWord, string Theme) {
            this.GetMaxTimeStampInThemeAsync(UserID, UserPWord, Theme, null);
        }
        
        /// <remarks/>
        public void GetMaxTimeStampInThemeAsync(string UserID, string UserPWord, string Theme, object userState) {
            if ((this.GetMaxTimeStampInThemeOperationCompleted == null)) {
                this.GetMaxTimeStampInThemeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMaxTimeStampInThemeOperationCompleted);
            }
            this.InvokeAsync("GetMaxTimeStampInTheme", new object[] {
                        UserID,
                        UserPWord,
                        Theme}, this.GetMaxTimeStampInThemeOperationCompleted, userState);
        }
        
        private void OnGetMaxTimeStampInThemeOperationCompleted(object arg) {
            if ((this.GetMaxTimeStampInThemeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMaxTimeStampInThemeCompleted(this, new GetMaxTimeStampInThemeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetMinTimeStampInTheme", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetMinTimeStampInTheme(string UserID, string UserPWord, string Theme) {
            object[] results = this.Invoke("GetMinTimeStampInTheme", new object[] {
                        UserID,
                        UserPWord,
                        Theme});
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public void GetMinTimeStampInThemeAsync(string UserID, string UserPWord, string Theme) {
            this.GetMinTimeStampInThemeAsync(UserID, UserPWord, Theme, null);
        }
        
        /// <remarks/>
        public void GetMinTimeStampInThemeAsync(string UserID, string UserPWord, string Theme, object userState) {
            if ((this.GetMinTimeStampInThemeOperationCompleted == null)) {
                this.GetMinTimeStampInThemeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMinTimeStampInThemeOperationCompleted);
            }
            this.InvokeAsync("GetMinTimeStampInTheme", new object[] {
                        UserID,
                        UserPWord,
                        Theme}, this.GetMinTimeStampInThemeOperationCompleted, userState);
        }
        
        private void OnGetMinTimeStampInThemeOperationCompleted(object arg) {
            if ((this.GetMinTimeStampInThemeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMinTimeStampInThemeCompleted(this, new GetMinTimeStampInThemeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetNumberOfFeaturesInTimeSpan", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetNumberOfFeaturesInTimeSpan(string UserID, string UserPWord, string Theme, System.DateTime MinTimeStamp, System.DateTime MaxTimeStamp) {
            object[] results = this.Invoke("GetNumberOfFeaturesInTimeSpan", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        MinTimeStamp,
                        MaxTimeStamp});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetNumberOfFeaturesInTimeSpanAsync(string UserID, string UserPWord, string Theme, System.DateTime MinTimeStamp, System.DateTime MaxTimeStamp) {
            this.GetNumberOfFeaturesInTimeSpanAsync(UserID, UserPWord, Theme, MinTimeStamp, MaxTimeStamp, null);
        }
        
        /// <remarks/>
        public void GetNumberOfFeaturesInTimeSpanAsync(string UserID, string UserPWord, string Theme, System.DateTime MinTimeStamp, System.DateTime MaxTimeStamp, object userState) {
            if ((this.GetNumberOfFeaturesInTimeSpanOperationCompleted == null)) {
                this.GetNumberOfFeaturesInTimeSpanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNumberOfFeaturesInTimeSpanOperationCompleted);
            }
            this.InvokeAsync("GetNumberOfFeaturesInTimeSpan", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        MinTimeStamp,
                        MaxTimeStamp}, this.GetNumberOfFeaturesInTimeSpanOperationCompleted, userState);
        }
        
        private void OnGetNumberOfFeaturesInTimeSpanOperationCompleted(object arg) {
            if ((this.GetNumberOfFeaturesInTimeSpanCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNumberOfFeaturesInTimeSpanCompleted(this, new GetNumberOfFeaturesInTimeSpanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetGUIDListInTimeSpan", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGUIDListInTimeSpan(string UserID, string UserPWord, string Theme, System.DateTime MinTimeStamp, System.DateTime MaxTimeStamp) {
            object[] results = this.Invoke("GetGUIDListInTimeSpan", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        MinTimeStamp,
                        MaxTimeStamp});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetGUIDListInTimeSpanAsync(string UserID, string UserPWord, string Theme, System.DateTime MinTimeStamp, System.DateTime MaxTimeStamp) {
            this.GetGUIDListInTimeSpanAsync(UserID, UserPWord, Theme, MinTimeStamp, MaxTimeStamp, null);
        }
        
        /// <remarks/>
        public void GetGUIDListInTimeSpanAsync(string UserID, string UserPWord, string Theme, System.DateTime MinTimeStamp, System.DateTime MaxTimeStamp, object userState) {
            if ((this.GetGUIDListInTimeSpanOperationCompleted == null)) {
                this.GetGUIDListInTimeSpanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGUIDListInTimeSpanOperationCompleted);
            }
            this.InvokeAsync("GetGUIDListInTimeSpan", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        MinTimeStamp,
                        MaxTimeStamp}, this.GetGUIDListInTimeSpanOperationCompleted, userState);
        }
        
        private void OnGetGUIDListInTimeSpanOperationCompleted(object arg) {
            if ((this.GetGUIDListInTimeSpanCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGUIDListInTimeSpanCompleted(this, new GetGUIDListInTimeSpanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/SaveOrUpdateFeature", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid SaveOrUpdateFeature(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, string GeoFeature, System.Guid FeatureID) {
            object[] results = this.Invoke("SaveOrUpdateFeature", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        GeoFeature,
                        FeatureID});
            return ((System.Guid)(results[0]));
        }
        
        /// <remarks/>
        public void SaveOrUpdateFeatureAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, string GeoFeature, System.Guid FeatureID) {
            this.SaveOrUpdateFeatureAsync(UserID, UserPWord, Theme, FeatureFormat, CS, GeoFeature, FeatureID, null);
        }
        
        /// <remarks/>
        public void SaveOrUpdateFeatureAsync(string UserID, string UserPWord, string Theme, string FeatureFormat, int CS, string GeoFeature, System.Guid FeatureID, object userState) {
            if ((this.SaveOrUpdateFeatureOperationCompleted == null)) {
                this.SaveOrUpdateFeatureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveOrUpdateFeatureOperationCompleted);
            }
            this.InvokeAsync("SaveOrUpdateFeature", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureFormat,
                        CS,
                        GeoFeature,
                        FeatureID}, this.SaveOrUpdateFeatureOperationCompleted, userState);
        }
        
        private void OnSaveOrUpdateFeatureOperationCompleted(object arg) {
            if ((this.SaveOrUpdateFeatureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveOrUpdateFeatureCompleted(this, new SaveOrUpdateFeatureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/UpdateAttributes", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateAttributes(string UserID, string UserPWord, string Theme, string Feature, System.Guid FeatureID) {
            object[] results = this.Invoke("UpdateAttributes", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        Feature,
                        FeatureID});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateAttributesAsync(string UserID, string UserPWord, string Theme, string Feature, System.Guid FeatureID) {
            this.UpdateAttributesAsync(UserID, UserPWord, Theme, Feature, FeatureID, null);
        }
        
        /// <remarks/>
        public void UpdateAttributesAsync(string UserID, string UserPWord, string Theme, string Feature, System.Guid FeatureID, object userState) {
            if ((this.UpdateAttributesOperationCompleted == null)) {
                this.UpdateAttributesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateAttributesOperationCompleted);
            }
            this.InvokeAsync("UpdateAttributes", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        Feature,
                        FeatureID}, this.UpdateAttributesOperationCompleted, userState);
        }
        
        private void OnUpdateAttributesOperationCompleted(object arg) {
            if ((this.UpdateAttributesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateAttributesCompleted(this, new UpdateAttributesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/DeleteFeature", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFeature(string UserID, string UserPWord, string Theme, System.Guid FeatureID) {
            object[] results = this.Invoke("DeleteFeature", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureID});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteFeatureAsync(string UserID, string UserPWord, string Theme, System.Guid FeatureID) {
            this.DeleteFeatureAsync(UserID, UserPWord, Theme, FeatureID, null);
        }
        
        /// <remarks/>
        public void DeleteFeatureAsync(string UserID, string UserPWord, string Theme, System.Guid FeatureID, object userState) {
            if ((this.DeleteFeatureOperationCompleted == null)) {
                this.DeleteFeatureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteFeatureOperationCompleted);
            }
            this.InvokeAsync("DeleteFeature", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureID}, this.DeleteFeatureOperationCompleted, userState);
        }
        
        private void OnDeleteFeatureOperationCompleted(object arg) {
            if ((this.DeleteFeatureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteFeatureCompleted(this, new DeleteFeatureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/GetImage", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetImage(string UserID, string UserPWord, string Theme, System.Guid FeatureID) {
            object[] results = this.Invoke("GetImage", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureID});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void GetImageAsync(string UserID, string UserPWord, string Theme, System.Guid FeatureID) {
            this.GetImageAsync(UserID, UserPWord, Theme, FeatureID, null);
        }
        
        /// <remarks/>
        public void GetImageAsync(string UserID, string UserPWord, string Theme, System.Guid FeatureID, object userState) {
            if ((this.GetImageOperationCompleted == null)) {
                this.GetImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetImageOperationCompleted);
            }
            this.InvokeAsync("GetImage", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureID}, this.GetImageOperationCompleted, userState);
        }
        
        private void OnGetImageOperationCompleted(object arg) {
            if ((this.GetImageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetImageCompleted(this, new GetImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/SaveOrUpdateImage", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SaveOrUpdateImage(string UserID, string UserPWord, string Theme, System.Guid FeatureID, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Image) {
            object[] results = this.Invoke("SaveOrUpdateImage", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureID,
                        Image});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SaveOrUpdateImageAsync(string UserID, string UserPWord, string Theme, System.Guid FeatureID, byte[] Image) {
            this.SaveOrUpdateImageAsync(UserID, UserPWord, Theme, FeatureID, Image, null);
        }
        
        /// <remarks/>
        public void SaveOrUpdateImageAsync(string UserID, string UserPWord, string Theme, System.Guid FeatureID, byte[] Image, object userState) {
            if ((this.SaveOrUpdateImageOperationCompleted == null)) {
                this.SaveOrUpdateImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveOrUpdateImageOperationCompleted);
            }
            this.InvokeAsync("SaveOrUpdateImage", new object[] {
                        UserID,
                        UserPWord,
                        Theme,
                        FeatureID,
                        Image}, this.SaveOrUpdateImageOperationCompleted, userState);
        }
        
        private void OnSaveOrUpdateImageOperationCompleted(object arg) {
            if ((this.SaveOrUpdateImageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveOrUpdateImageCompleted(this, new SaveOrUpdateImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/ListThemes", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListThemes(string UserID, string UserPWord) {
            object[] results = this.Invoke("ListThemes", new object[] {
                        UserID,
                        UserPWord});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ListThemesAsync(string UserID, string UserPWord) {
            this.ListThemesAsync(UserID, UserPWord, null);
        }
        
        /// <remarks/>
        public void ListThemesAsync(string UserID, string UserPWord, object userState) {
            if ((this.ListThemesOperationCompleted == null)) {
                this.ListThemesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListThemesOperationCompleted);
            }
            this.InvokeAsync("ListThemes", new object[] {
                        UserID,
                        UserPWord}, this.ListThemesOperationCompleted, userState);
        }
        
        private void OnListThemesOperationCompleted(object arg) {
            if ((this.ListThemesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListThemesCompleted(this, new ListThemesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.gdbox-service.example/geodropbox/wsgdbox.asmx/DescribeTheme", RequestNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", ResponseNamespace="http://www.gdbox-service.example/geodropbox/wsgdbox.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DescribeTheme(string UserID, string UserPWord, string Theme) {
            object[] results = this.Invoke("DescribeTheme", new object[] {
                        UserID,
                        UserPWord,
                        Theme});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void DescribeThemeAsync(string UserID, string UserPWord, string Theme) {
            this.DescribeThemeAsync(UserID, UserPWord, Theme, null);
        }
        
        /// <remarks/>
        public void DescribeThemeAsync(string UserID, string UserPWord, string Theme, object userState) {
            if ((this.DescribeThemeOperationCompleted == null)) {
                this.DescribeThemeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDescribeThemeOperationCompleted);
            }
            this.InvokeAsync("DescribeTheme", new object[] {
                        UserID,
                        UserPWord,
                        Theme}, this.DescribeThemeOperationCompleted, userState);
        }
        
        private void OnDescribeThemeOperationCompleted(object arg) {
            if ((this.DescribeThemeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DescribeThemeCompleted(this, new DescribeThemeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
