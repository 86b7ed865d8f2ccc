/*
 * Checks an email address and license key typed into two fields and, on a match, writes an
 * encrypted license config file and closes the dialog. applyBtn derives a candidate key from the
 * email with getencryptedstring for each of three Constants PIN values and compares it with the
 * upper-cased key. The first match picks license type 2, 3 or 4 for Activate, which builds the
 * file through createnewconfigwithkey, CreateConfigFile and addintoconfigfile, each line encrypted
 * by Security.Encrypt. On success HideActButton fires and the dialog dismisses itself through
 * Presentor.
 */
namespace TelteVik
{
    using Foundation;
    using System;
    using System.Text;
    using System.Security.Cryptography;
    using System.IO;
    using System.CodeDom.Compiler;
    using AppKit;

    [Register("ActivationDialogue")]
    public class ActivationDialogue : NSViewController
    {
        AppKit.NSViewController _presentor;

        /// <summary>
        /// Raised after a successful activation so the presenting view can hide its activation
        /// button; null while nobody subscribes.
        /// </summary>
        public EventHandler HideActButton;

        public ActivationDialogue(IntPtr handle) : base(handle)
        {
        }

        internal void RaiseHideActButton()
        {
            if (HideActButton != null)
            {
                HideActButton(this, EventArgs.Empty);
            }
        }

        public NSViewController Presentor
        {
            get { return this._presentor; }
            set{this._presentor = value; }
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();

            try
            {
                this.View.Window.StandardWindowButton(NSWindowButton.ZoomButton).Hidden = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the expected key for an email: each character is XORed with the low 16 bits of
        /// iHashCode, and the result is UTF-8 encoded and MD5-hashed into 32 uppercase hex digits.
        /// For example 'a' (0x61) XOR 0x20 gives 'A' (0x41). An empty hash means hashing failed, so
        /// the user is alerted and "" is returned, which never equals the non-empty key applyBtn
        /// compares against.
        /// </summary>
        public string getencryptedstring(string strEmailAdd, int iHashCode)
        {
            char xorvalue = (char)(iHashCode);
            int mlength = strEmailAdd.Length;
            char[] outmessage = new char[mlength];
            for (int i = 0; i < mlength; i++)
            {
                outmessage[i] = (char)((strEmailAdd[i] ^ xorvalue));
            }
            byte[] bytearray = System.Text.UTF8Encoding.UTF8.GetBytes(outmessage);
            string lastknown = GetMD5Hash(bytearray);
            if (lastknown.Length > 0)
            {
                return lastknown;
            }
            else
            {
                NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Critical, Icon = NSImage.ImageNamed(NSImageName.Caution), MessageText = "Error in product activation." };
                alert.RunModal();
                return "";
            }
        }

        /// <summary>
        /// Writes the license for iLicType. With no config file it is created directly; otherwise a
        /// new copy is written to Config1.plist first, and the current file is replaced only after
        /// that write.
        /// </summary>
        public void Activate(Int32 iLicType)
		{
            if (File.Exists(Constants.configfilepathwithname) == false)
            {
                if (createnewconfigwithkey(Constants.configfile, iLicType) == 1)
                {
                    return;
                }
			}
			else
			{
				if (createnewconfigwithkey("Config1.plist", iLicType) == 0)
				{
					try
					{
						
						// File.Move fails when its target exists, so an old backup is removed
						// before the live config is renamed onto that name; a failed delete stops
						// here and leaves the live config as it was.
						if (File.Exists(Constants.configfilepathwithname + ".bkp"))
						{
							File.Delete(Constants.configfilepathwithname + ".bkp");
						}
					}
					catch
					{
						return;
					}
					File.Move(Constants.configfilepathwithname, Constants.configfilepathwithname + ".bkp");
					
					// After a successful rename the name is free and Config1.plist moves into it;
					// the other branch deletes the file and rewrites the config in place, alerting
					// and stopping on either failure.
					if (File.Exists(Constants.configfilepathwithname) == false)
					{
						File.Move(Constants.configfilepath + "/Config1.plist", Constants.configfilepathwithname);
                    }
					else
					{
						try
						{
							File.Delete(Constants.configfilepathwithname);
						}
						catch
						{
                            NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, MessageText = "Error in product activation.", Icon = NSImage.ImageNamed(NSImageName.Caution) };
                            alert.RunModal();
                            return;
						}
						if (createnewconfigwithkey(Constants.configfile,iLicType) != 0)
						{
                            NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, MessageText = "Error in product activation.", Icon = NSImage.ImageNamed(NSImageName.Caution) };
                            alert.RunModal();
                            return;
                        }
                    }
				}
			}
            {
                // Confirms to the user, lets subscribers hide the activation button, then closes
                // through Presentor, which must already be set.
                NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Informational, MessageText = "Your product activation is successful.", Icon = NSImage.ImageNamed(NSImageName.ApplicationIcon) };
                alert.RunModal();
                this.RaiseHideActButton();
                Presentor.DismissViewController(this);
            }
        }

        /// <summary>
        /// Writes each of the 16 MD5 bytes as two uppercase hex digits, giving 32 characters; any
        /// exception gives an empty string, which callers treat as failure.
        /// </summary>
        public string GetMD5Hash(byte[] byteInput)
		{
			try
			{
				byte[] Hash = new MD5CryptoServiceProvider().ComputeHash(byteInput);
				StringBuilder strBuilder = new StringBuilder();
				for (int i = 0; i <= Hash.Length - 1; i++)
				{
					strBuilder.Append(Hash[i].ToString("X2"));
				}
				return strBuilder.ToString();
			}
			catch
			{
				return "";
			}
		}

        /// <summary>
        /// Like the byte overload, but ASCII-encodes the string first, so characters outside ASCII
        /// hash as '?'.
        /// </summary>
        public string GetMD5Hash(string strInput)
		{
			try
			{
				byte[] bytes = System.Text.ASCIIEncoding.ASCII.GetBytes(strInput);

				byte[] Hash = new MD5CryptoServiceProvider().ComputeHash(bytes);
				StringBuilder strBuilder = new StringBuilder();
				for (int i = 0; i <= Hash.Length - 1; i++)
				{
					strBuilder.Append(Hash[i].ToString("X2"));
				}
				return strBuilder.ToString();
			}
			catch
			{
				return "";
			}
		}

        /// <summary>
        /// Creates strFile with its encrypted header line, then appends an encrypted ProType:n
        /// line; returns 0 on success and 1 on failure. Types 1 to 4 give ProType:1 to ProType:4.
        /// Any other value leaves the data empty, which AesEncryptStringToBytes rejects, so
        /// addintoconfigfile returns 1 and the error alert shows.
        /// </summary>
        public Int32 createnewconfigwithkey(string strFile, Int32 iLicType)
		{
			try
			{
                if (CreateConfigFile(strFile) == 1)
                {
                    NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, MessageText = "Error in product activation.", Icon = NSImage.ImageNamed(NSImageName.Caution) };
                    alert.RunModal();
                    return 1;
                }
                string strData = "";
                if (iLicType == 1)
				{
					strData = "ProType" + ":" + "1";
				}
				switch (iLicType)
				{
				case 2:
					strData = "ProType" + ":" + "2";
					break;
				case 3:
					strData = "ProType" + ":" + "3";
					break;
				case 4:
					strData = "ProType" + ":" + "4";
					break;
				}
                if (addintoconfigfile(strFile, strData) == 1)
				{
                    NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, MessageText = "Error in product activation.", Icon = NSImage.ImageNamed(NSImageName.Caution) };
                    alert.RunModal();
                    return 1;
                }
                return 0;
			}
			catch
			{
				return 1;
			}
		}

        public Int32 CreateConfigFile(string strFileName)
		{
			try
			{
				if (!Directory.Exists(Constants.configfilepath))
				{
					Directory.CreateDirectory(Constants.configfilepath);
				}
				// FileMode.Create truncates an existing file, so the header is always the first
				// line.
				FileStream fs=new FileStream(Constants.configfilepath + "/" + strFileName, FileMode.Create,FileAccess.ReadWrite);
				StreamWriter sw = new StreamWriter(fs);
				string strData = Constants.configdir + " config File";

				// Each line is encrypted on its own as base64 ciphertext, a semicolon and the
				// base64 IV, so every line carries the IV needed to decrypt it.
				string encryptedstr = Security.Encrypt(strData, Constants.encdeckey);
				var content = encryptedstr;
             	sw.WriteLine(content);
				sw.Close();
                fs.Close();
				return 0;
			}
			catch
			{
				return 1;
			}
		}

        public Int32 addintoconfigfile(string strFileName, string strData)
		{
			try
			{
                // FileMode.Append adds one line after the existing content, or creates the file if
                // it is absent.
                FileStream fs = new FileStream(Constants.configfilepath + "/" + strFileName, FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                string encryptedstr = Security.Encrypt(strData, Constants.encdeckey);
                var content = encryptedstr;
                sw.WriteLine(content);
                sw.Close();
				fs.Close();
				return 0;
			}
			catch
			{
				return 1;
			}
        }

        [Outlet]
        AppKit.NSTextField emailAddress { get; set; }

        [Outlet]
        AppKit.NSTextField licenseKey { get; set; }

        /// <summary>
        /// The key is upper-cased because GetMD5Hash emits uppercase hex, so a key typed in
        /// lowercase still matches.
        /// </summary>
        [Action("applyBtn:")]
        private void applyBtn(NSObject sender)
        {
            string strEmailAdd;
            string strLicKey;
            strEmailAdd = this.emailAddress.StringValue;
            if (strEmailAdd.Length <= 0)
            {
                NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed(NSImageName.Caution), MessageText = "Email Address is missing.", InformativeText = "Please enter email address and proceed" };
                alert.RunModal();
                return;
            }
            strLicKey = this.licenseKey.StringValue;
            if (strLicKey.Length <= 0)
            {
                NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed(NSImageName.Caution), MessageText = "License Key is missing.", InformativeText = "Please enter license key and proceed" };
                alert.RunModal();
                return; 
            }

            string strNEWKey = strLicKey.ToUpper();
            // The PINs are tried in order and map to license types 2, 3 and 4; the first match
            // wins.
            if (this.getencryptedstring(strEmailAdd, Constants.LICPIN1) == strNEWKey)
            {
                this.Activate(2);
                return;
            }
            if (this.getencryptedstring(strEmailAdd, Constants.LICPIN2) == strNEWKey)
            {
                this.Activate(3);
                return;
            }
            if (this.getencryptedstring(strEmailAdd, Constants.LICPIN3) == strNEWKey)
            {
                this.Activate(4);
                return;
            }
            NSAlert alert1 = new NSAlert() { AlertStyle = NSAlertStyle.Warning, Icon = NSImage.ImageNamed(NSImageName.Caution), MessageText = "Activation Failed", InformativeText = "Wrong Email ID or License Key. Please enter correct details" };
            alert1.RunModal();
            return;
        }

        [Action("cancelBtn:")]
        private void cancelBtn(NSObject sender)
        {
            Presentor.DismissViewController(this);
        }

        void ReleaseDesignerOutlets()
        {
            // Each outlet is disposed and set to null so nothing keeps using the released native
            // view.
            if (emailAddress != null)
            {
                emailAddress.Dispose();
                emailAddress = null;
            }

            if (licenseKey != null)
            {
                licenseKey.Dispose();
                licenseKey = null;
            }
        }
    }
}
