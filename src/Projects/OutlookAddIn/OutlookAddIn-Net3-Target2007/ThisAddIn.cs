namespace OutlookAddInNet3Target2007
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.IO;
    using Microsoft.Win32;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Microsoft.Office.Tools.Outlook;
    using Microsoft.VisualStudio.Tools.Applications.Runtime;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.Office.Tools;
    using OutlookAddInNet3Target2007.Properties;

    [StartupObject(0), PermissionSet(SecurityAction.Demand, Name="FullTrust")]
    public sealed partial class ThisAddIn : OutlookAddIn
    {
        // Methods
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThisAddIn() : 
                base("AddIn", "ThisAddIn")
        {
        }

        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = base.GetHostItem<Outlook.Application>(typeof(Outlook.Application), "Application");
            OutlookAddInNet3Target2007.Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), DebuggerNonUserCode]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }

        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        private void BindToData()
        {
        }
        
        [DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void EndInitialization()
        {
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (this.DataHost != null)
            {
                if (this.DataHost.IsCacheInitialized)
                {
                    this.DataHost.FillCachedData(this);
                }
            }
        }

        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        private void InitializeControls()
        {
            this.CustomTaskPanes = new CustomTaskPaneCollection(this.ItemProvider, this.HostContext, "CustomTaskPanes", this, "CustomTaskPanes");
        }

        [EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), DebuggerNonUserCode]
        private void InitializeData()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced)]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced), GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), DebuggerNonUserCode]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced), DebuggerNonUserCode]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [DebuggerNonUserCode, GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }

        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced), DebuggerNonUserCode]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        #region fields
        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        internal CustomTaskPaneCollection CustomTaskPanes;
        [GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
        internal Outlook.Application Application;
        private Microsoft.Office.Interop.Outlook.Folder _contactFolder;
        private Microsoft.Office.Interop.Outlook.Items _contactItems;
        private object missing = Type.Missing;
        private DifferdActionManager _updateAction;
        private DifferdActionManager _deleteAction;
        private System.Windows.Forms.Timer _AddBugFixTimer;
        String _root = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\OutlookAddIn";
        String _sRoot = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Samsung\Kies";

        String _sFileNameC = @"\KiesOLCreateList.txt";
        String _sFileNameU = @"\KiesOLUpdateList.txt";

        string[] _sSplit = new String[] { "%SYNBRK%" };
        #endregion fields

        #region basic_methods
        void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            Registry.SetValue(_root, "AddInStarted", 1
                              , RegistryValueKind.DWord);

            _sFileNameC = _sRoot + _sFileNameC;
            _sFileNameU = _sRoot + _sFileNameU;

            _contactFolder = this.Application.Session.GetDefaultFolder(
                Outlook.OlDefaultFolders.olFolderContacts) as Outlook.Folder;
            _contactItems = _contactFolder.Items;

            _contactItems.ItemAdd += new Outlook.ItemsEvents_ItemAddEventHandler(ContactItems_ItemAdd);
            _contactItems.ItemChange += new Outlook.ItemsEvents_ItemChangeEventHandler(ContactItems_ItemChange);
            _contactItems.ItemRemove += new Outlook.ItemsEvents_ItemRemoveEventHandler(ContactItems_ItemRemove);
            _contactFolder.BeforeItemMove += new Outlook.MAPIFolderEvents_12_BeforeItemMoveEventHandler(_contactFolder_BeforeItemMove);

            // Changes and deletes are handled once no other has come for 2 seconds.
            _updateAction = new DifferdActionManager(2000, new DifferdActionManager.differdActionDelegate(DifferdUpdateActionHandler));
            _deleteAction = new DifferdActionManager(2000, new DifferdActionManager.differdActionDelegate(DifferdDeleteActionHandler));

            GetAllDefaultContacts();

            _AddBugFixTimer = new System.Windows.Forms.Timer();
            _AddBugFixTimer.Interval = 5000;
            _AddBugFixTimer.Tick += new EventHandler(_AddBugFixTimer_Tick);
            _AddBugFixTimer.Start();
        }

        void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            Registry.SetValue(_root, "AddInStarted", 0
                              , RegistryValueKind.DWord);
            return;
        }

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        void _AddBugFixTimer_Tick(object sender, EventArgs e)
        {
            if (!this.CheckAddedItemCount())
            {
                File.Delete(_sFileNameC);
                File.Delete(_sFileNameU);

                // Sometimes Outlook does not call the ContactItemAdd event handler,
                // so all contacts are collected again and written to the create list.
                GetAllDefaultContacts();
            }
        }

        void _contactFolder_BeforeItemMove(object Item, Outlook.MAPIFolder MoveTo, ref bool Cancel)
        {
            Trace.WriteLine("Start _contactFolder_BeforeItemMove");
            
            Microsoft.Office.Interop.Outlook.ContactItem c =
                Item as Microsoft.Office.Interop.Outlook.ContactItem;
            if (c == null)
                return;

            _deleteAction.AddActionKey(c.EntryID);
            Trace.WriteLine("End _contactFolder_BeforeItemMove");
        }

        void ContactItems_ItemChange(object Item)
        {
            Trace.WriteLine("start ContactItems_ItemChange");

            Microsoft.Office.Interop.Outlook.ContactItem c =
                Item as Microsoft.Office.Interop.Outlook.ContactItem;
            if (c == null)
                return;

            string sInfo = string.Empty;
            StreamWriter sw = null;

            try
            {
                sw = File.AppendText(_sFileNameU);
            }
            catch
            {
                return;
            }

            sInfo = GetContactsInfo(c, sInfo);

            sw.WriteLine(sInfo);
            sw.Flush();
            sw.Close();

            _updateAction.AddActionKey(c.EntryID);

            Trace.WriteLine("End ContactItems_ItemChange");
        }

        void ContactItems_ItemAdd(object Item)
        {
            Trace.WriteLine("start ContactItems_ItemAdd");
            Microsoft.Office.Interop.Outlook.ContactItem c = 
                Item as Microsoft.Office.Interop.Outlook.ContactItem;
            if (c == null)
                return;

            string sInfo = string.Empty;
            StreamWriter sw = null;

            try
            {
                sw = File.AppendText(_sFileNameC);
            }
            catch
            {
                return;
            }
            
            sInfo = GetContactsInfo(c, sInfo);

            sw.WriteLine(sInfo);
            sw.Flush();
            sw.Close();

            Trace.WriteLine("end ContactItems_ItemAdd : " + c.FirstName + c.LastName );
        }

        void ContactItems_ItemRemove()
        {
        
        }

        void GetAllDefaultContacts()
        {
            if (File.Exists(_sFileNameC))
            {
                File.Delete(_sFileNameC);
            }
            
            if (File.Exists(_sFileNameU))
            {
                File.Delete(_sFileNameU);
            }

            
            string sInfo = string.Empty;
            StreamWriter sw = null;

            try
            {

                sw = File.AppendText(_sFileNameC);

                foreach (object o in _contactItems)
                {
                    Microsoft.Office.Interop.Outlook.ContactItem c =
                        o as Microsoft.Office.Interop.Outlook.ContactItem;

                    if (c == null)
                        sInfo = "NOCONTACT";
                    else
                        sInfo = GetContactsInfo(c, sInfo);

                    sw.WriteLine(sInfo);
                }
                sw.Flush();
            }
            catch
            {
                return;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
            // IsFirstSync=0 means that Kies needs to get all contacts info a little later.
            Registry.SetValue(_root, "IsFirstSync", 0
                              , RegistryValueKind.DWord);
        }

        // 현재 EntryId, LastModificationTime, 이름, 전화번호, 이메일을 %SYNBRK% 로 구분하여 보냄
        string GetContactsInfo(Outlook.ContactItem contact, string sInfo)
        {
            return GetContactsInfo(contact, sInfo, false);
        }
                
        string GetContactsInfo(Outlook.ContactItem contact, string sInfo, bool bIsDeleted)
        {
            sInfo = string.Format("{0}%SYNBRK%{1}%SYNBRK%{2}%SYNBRK%{3}%SYNBRK%{4}%SYNBRK%{5}"
                    , contact.EntryID                                                               // 0
                    , ((bIsDeleted) ? DateTime.Now.ToUniversalTime().ToString("u") : contact.LastModificationTime.ToUniversalTime().ToString("u"))    // 1
                    , (contact.LastName == null) ? "" : contact.LastName                       // 2
                    , (contact.FirstName == null) ? "" : contact.FirstName                     // 3
                    , GetKeyPhoneNumber(contact)    // 4
                    , GetKeyEmailAddress(contact)   // 5
                    );

            return sInfo;
        }

        bool CheckAddedItemCount()
        {
            int nCount = _contactItems.Count;

            StreamReader sr = null;
            try
            {
                sr = new System.IO.StreamReader(_sFileNameC);
            }
            catch 
            {
                if( sr != null )
                    sr.Close();
                return false;
            }

            String str = sr.ReadToEnd();
            sr.Close();
            int nLineCount = 0;
            int nLast = 0;
            int nLineEnd = 0;
            while ((nLineEnd = str.IndexOf(Environment.NewLine, nLast)) != -1)
            {
                nLast = nLineEnd + Environment.NewLine.Length; nLineCount++;
            }

            if (nLineCount != nCount)
                return false;
            else
                return true;
        }
        

        private class AddInLogInfo
        {
            public DateTime _dtSync = DateTime.MinValue;
            public string _sInfo = string.Empty;
            public AddInLogInfo(DateTime dtSync, string sInfo)
            {
                _dtSync = dtSync;
                _sInfo = sInfo;
            }
        }

        // Kies 8에서 가져온 삭제 목록은 수정 또는 등록하고 삭제한 로그도 다운받을수 있음.
        // This Delete Funtion is removing the server_Key in Create Log File, and deleting it.
        void DeleteOldDataFromCreateLog(Dictionary<string, int> EntryIDs)
        {
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(_sFileNameC);
            }
            catch
            {
             return;
            }
            string sTotal = sr.ReadToEnd();
            sr.Close();
            foreach (KeyValuePair<string, int> contactKey in EntryIDs)
            {
                string strLookKey = contactKey.Key;
                int index = sTotal.IndexOf(strLookKey);

                if (index != -1)
                {
                    int iLineEnd = sTotal.IndexOf(Environment.NewLine, index);

                    if (iLineEnd != -1)
                    {
                        sTotal = sTotal.Remove(index, ((iLineEnd + Environment.NewLine.Length) - index));
                    }
                }
            }

            StreamWriter sw = null;
            
            try
            {
                sw = new StreamWriter(_sFileNameC);
            }
            catch
            {
                return;
            }
            
            sw.Write(sTotal);
            sw.Flush();
            sw.Close();        
        }

        // Removes older log lines of the given contacts from the update log.
        // On update the latest line of a contact is kept.
        void DeleteOldDataFromUpdateLog(Dictionary<string, int> EntryIDs, bool bIsUpdate)
        {
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(_sFileNameU);
            }
            catch
            {
                return;
            }
            string sTotal = sr.ReadToEnd();
            sr.Close();
            foreach (KeyValuePair<string, int> contactKey in EntryIDs)
            {
                string strLookKey = contactKey.Key;
                int index = sTotal.IndexOf(strLookKey);
                if (index != -1)
                {
                    int iLineEnd = sTotal.IndexOf(Environment.NewLine, index);

                    if (iLineEnd != -1)
                    {
                        if (bIsUpdate)
                        {
                            int iEndKeyIndex = sTotal.LastIndexOf(strLookKey);

                            if (index == iEndKeyIndex)
                            {
                                continue;
                            }
                        }

                        sTotal = sTotal.Remove(index, ((iLineEnd + Environment.NewLine.Length) - index));
                    }
                }
            }
            
            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(_sFileNameU);
            }
            catch
            {
                return;
            }

            sw.Write(sTotal);
            sw.Flush();
            sw.Close();
        }

        void DifferdUpdateActionHandler()
        {
            Dictionary<string, int> iDelKeys = _updateAction.GetActions();
            DeleteOldDataFromUpdateLog(iDelKeys, true);
        }

        void DifferdDeleteActionHandler()
        {
            Dictionary<string, int> iDelKeys = _deleteAction.GetActions();
            Trace.WriteLine("Start DifferdDeleteActionHandler" );
            DeleteOldDataFromCreateLog(iDelKeys);
            DeleteOldDataFromUpdateLog(iDelKeys, false);
            Trace.WriteLine("   End DifferdDeleteActionHandler" );
        }

// 전화번호를 될 수 있으면 휴대폰 번호로 맞추기.
string GetKeyPhoneNumber(Outlook.ContactItem c)
{
    if( c.MobileTelephoneNumber != null )
        return c.MobileTelephoneNumber;
    if( c.HomeTelephoneNumber != null )
        return c.HomeTelephoneNumber;
    if( c.Home2TelephoneNumber != null )
        return c.Home2TelephoneNumber;
    if( c.BusinessTelephoneNumber != null )
        return c.BusinessTelephoneNumber;
    if( c.Business2TelephoneNumber != null )
        return c.Business2TelephoneNumber;
    if( c.HomeFaxNumber != null )
        return c.HomeFaxNumber;
    if( c.BusinessFaxNumber != null )
        return c.BusinessFaxNumber;
    if( c.CarTelephoneNumber != null )
        return c.CarTelephoneNumber;
    if( c.ISDNNumber != null )
        return c.ISDNNumber;
    if( c.CompanyMainTelephoneNumber != null )
        return c.CompanyMainTelephoneNumber;
    if( c.RadioTelephoneNumber != null )
        return c.RadioTelephoneNumber;
    if( c.OtherTelephoneNumber != null )
        return c.OtherTelephoneNumber;

    return string.Empty;
}

string GetKeyEmailAddress(Outlook.ContactItem c)
{
    if( c.Email1Address != null )
        return c.Email1Address;
    if( c.Email2Address != null )
        return c.Email2Address;
    if( c.Email3Address != null )
        return c.Email3Address;

    return string.Empty;
}

        #endregion basic_methods
    }
}
