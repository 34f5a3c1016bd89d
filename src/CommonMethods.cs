/*
 * Holds shared application settings and the license check. Mail settings are read from appSettings
 * once, when the class is first used, and exposed through static read-write properties next to the
 * product name that activation files are matched against. Load_License reads stored activation
 * entries, each keyed by a numeric id in the first column with a DES-encrypted value in the
 * second, and decides whether the system may run. It logs through WriteToFile and notifies through
 * SendEmail.email_send. Encrypt and Decrypt are the matching Base64/DES pair used for those stored
 * values, and Decode is a separate hex-and-key character decoder.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace WebDashboard
{
    public class CommonMethods
    {
        private static string passwordLogic = "PASSWORD_LOGIC_PLACEHOLDER";
        private static string strSMTP = ConfigurationManager.AppSettings.Get("smtpServer");
        private static string strFrom = ConfigurationManager.AppSettings.Get("emailFrom");
        private static string strTo = ConfigurationManager.AppSettings.Get("emailTo");
        private static string strCC = ConfigurationManager.AppSettings.Get("emailCC");
        private static string strBCC = ConfigurationManager.AppSettings.Get("emailBCC");
        private static string strSubject = ConfigurationManager.AppSettings.Get("emailSubject");
        private static string strBody = ConfigurationManager.AppSettings.Get("emailBody");
        private static string strPort = ConfigurationManager.AppSettings.Get("emailPort");
        private static string strUID = ConfigurationManager.AppSettings.Get("emailUID");
        private static string strPassword = ConfigurationManager.AppSettings.Get("emailPass");
        /// <summary>
        /// bool.Parse throws if the isSSL setting is missing or is not "true" or "false". That
        /// fails the static initialization, and no member of the class can then be used.
        /// </summary>
        private static bool isSSL = bool.Parse(ConfigurationManager.AppSettings.Get("isSSL"));
        private static string systemExpiredMessage = "The 30 day free trial period has expired! Activate System Before Use ";
        private static string systemInvLicenseMessage = "Unregistered copy! Activate System Before Use ";
        private static string systemUnregMessage = "Unregistered copy 30 days left ";
        private static string systemName = "BIT Management Dashboard";
        /// <summary>
        /// Activation.btnApplyLicense_Click compares the decrypted fifth field of an uploaded file
        /// with this value, so changing it makes previously issued activation files fail that
        /// check.
        /// </summary>
        public static string SystemName { get { return systemName; } set { systemName = value; } }
        public static string PasswordLogic { get { return passwordLogic; } set { passwordLogic = value; } }
        public static string EmailSMTP { get { return strSMTP; } set { strSMTP = value; } }
        public static string EmailFrom { get { return strFrom; } set { strFrom = value; } }
        public static string EmailTo { get { return strTo; } set { strTo = value; } }
        public static string EmailCC { get { return strCC; } set { strCC = value; } }
        public static string EmailBCC { get { return strBCC; } set { strBCC = value; } }
        public static string EmailSubject { get { return strSubject; } set { strSubject = value; } }
        public static string EmailBody { get { return strBody; } set { strBody = value; } }
        public static string EmailPort { get { return strPort; } set { strPort = value; } }
        public static string EmailID { get { return strUID; } set { strUID = value; } }
        public static string EmailPass { get { return strPassword; } set { strPassword = value; } }
        public static bool EmailisSSL { get { return isSSL; } set { isSSL = value; } }

        /// <summary>
        /// Turns a hex string back into text. Each pair of hex digits is XORed with the next key
        /// character, cycling through the key, and the result is shifted by the previous encoded
        /// byte, starting from 155. For example, encoded byte 200 with key character code 50 gives
        /// 200 ^ 50 = 250, which exceeds 155, so the output character is 250 - 155 = 95; the next
        /// pair is then shifted by 200. Null or empty input returns an empty string. An odd-length
        /// source makes the last Substring throw, and an empty key throws on the first lookup.
        /// </summary>
        public static string Decode(string source, string key)
        {
            if (source == null || source == string.Empty)
                return string.Empty;
            else
            {
                string strMessage = "";
                int keyCounter = 0;
                int strCounter = 0;
                int prevCharCode = 155;
                do
                {
                    int sourceCharCode = Int32.Parse(source.Substring(strCounter, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                    int keyCharCode = sourceCharCode ^ Convert.ToInt32(key[keyCounter]);
                    // When the XORed value does not exceed the previous byte it wraps instead: 100
                    // after 155 gives 100 + (255 - 155) = 200.
                    int curCharCode = keyCharCode > prevCharCode ? keyCharCode - prevCharCode : keyCharCode + (255 - prevCharCode);

                    strMessage += Convert.ToChar(curCharCode).ToString();

                    prevCharCode = sourceCharCode;

                    keyCounter++;
                    if (keyCounter == key.Length)
                        keyCounter = 0;

                    strCounter += 2;
                } while (strCounter < source.Length);

                return strMessage;
            }
        }


        /// <summary>
        /// Returns whether the system may run, together with the message to show. The number of
        /// stored entries selects the path: with none a trial is started, a single entry must be
        /// the trial date (id 4), and with more than one the site name (id 3) and the date are both
        /// checked. Any exception gives false.
        /// </summary>
        public static Tuple<bool, string> Load_License()
        {
            string strRegDate = "";
            string strCurDate = "";
            DateTime dtNow = DateTime.Now;
            // Today is reduced to a date-only string, so the day differences below ignore the time
            // of day and come out as whole numbers.
            strCurDate = dtNow.ToString("yyyy-MM-dd");
            bool isValid = false;
            string msg = "";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                DBConnection.PopulateDataset(ds, "GetSystemSnap", "");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        // A single entry is accepted only if it is the date entry; any other
                        // single entry marks the copy as unregistered and invalid.
                        if (ds.Tables[0].Rows[0].ItemArray[0].ToString() == "4")
                        {
                            strRegDate = Decrypt(ds.Tables[0].Rows[0].ItemArray[1].ToString());

                            dtNow = DateTime.Now;
                            strCurDate = dtNow.ToString("yyyy-MM-dd");
                            isValid = true;

                            // Days left is the stored date minus today. A date 12 days ahead gives
                            // 12: valid, with no email. A date 7 days ahead is valid but also
                            // emails the warning. A result of 0 or less means the trial has ended
                            // and the copy is invalid.
                            if (DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays <= 0)
                            {
                                WriteToFile("Activate System Before Use " + DateTime.Now);
                                isValid = false;
                                SendEmail.email_send(systemExpiredMessage);
                                msg = systemExpiredMessage;
                            }
                            else
                            {
                                WriteToFile("Unregistered copy " + DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays.ToString() + " days left " + DateTime.Now);
                                msg = "Unregistered copy " + DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays.ToString() + " days left ";
                                isValid = true;
                                if (DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays <= 10)
                                {
                                    SendEmail.email_send("Unregistered copy " + DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays.ToString() + " days left ");
                                }
                            }
                        }
                        else
                        {
                            WriteToFile("Activate System Before Use " + DateTime.Now);
                            isValid = false;
                            SendEmail.email_send(systemInvLicenseMessage);
                            msg = systemInvLicenseMessage;
                        }
                    }
                    else
                    {
                        // The site name comes from the first GetSystemDetails row. If that dataset
                        // has no rows the name stays empty, so a non-empty stored name will not
                        // match.
                        dtNow = DateTime.Now;
                        strCurDate = dtNow.ToString("yyyy-MM-dd");
                        string siteName = "";
                        string computerName = "";

                        System.Data.DataSet ds1 = new System.Data.DataSet();
                        DBConnection.PopulateDataset(ds1, "GetSystemDetails", "");
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            computerName = System.Environment.MachineName;
                            siteName = ds1.Tables[0].Rows[0].ItemArray[0].ToString();
                        }

                        // Rows are checked in the order returned, and each row can overwrite the
                        // isValid and msg set by an earlier row.
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i].ItemArray[0].ToString() == "3")
                            {
                                if (siteName != Decrypt(ds.Tables[0].Rows[i].ItemArray[1].ToString()))
                                {
                                    WriteToFile("Activate System Before Use " + DateTime.Now);
                                    isValid = false;
                                    SendEmail.email_send(systemInvLicenseMessage);
                                    msg = systemInvLicenseMessage;

                                }
                                else
                                {
                                    isValid = true;
                                }
                            }

                            if (ds.Tables[0].Rows[i].ItemArray[0].ToString() == "4")
                            {
                                strRegDate = Decrypt(ds.Tables[0].Rows[i].ItemArray[1].ToString());
                                // Within 10 days of the stored date a warning is logged and
                                // emailed on every call; at 0 or below the expired message is used
                                // instead.
                                if (DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays <= 10)
                                {

                                    if (DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays <= 0)
                                    {
                                        WriteToFile("Activate System Before Use " + DateTime.Now);
                                        isValid = false;
                                        SendEmail.email_send(systemExpiredMessage);
                                        msg = systemExpiredMessage;
                                    }
                                    else
                                    {
                                        WriteToFile("System is expiring in " + DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays.ToString() + " days. " + DateTime.Now);
                                        SendEmail.email_send("System is expiring in " + DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays.ToString() + " days. ");
                                        isValid = true;
                                        msg = "System is expiring in " + DateTime.Parse(strRegDate).Subtract(DateTime.Parse(strCurDate)).TotalDays.ToString() + " days. ";
                                    }
                                    isValid = true;
                                }
                                else
                                {
                                    isValid = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no entries at all, a 30-day trial begins: today plus 30 days is
                    // encrypted and written as entry 4 through UpdateActivation.
                    DBConnection.UpdateRecords("UpdateActivation", "4", Encrypt(DateTime.Parse(strCurDate).AddDays(30).ToString("yyyy-MM-dd")), "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "");
                    isValid = true;
                    SendEmail.email_send(systemUnregMessage);
                    msg = systemUnregMessage;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an entry that does not decrypt or a date that does not
                // parse, makes the result invalid. The message keeps whatever was set before the
                // failure, and the log line gets the current time appended with no separator.
                isValid = false;
                WriteToFile(ex.Message + DateTime.Now);
            }

            return Tuple.Create(isValid,msg);
        }

        /// <summary>
        /// Encrypts UTF-8 text with DES, using the provider's default CBC mode and PKCS7 padding,
        /// and returns Base64. Key and IV are the UTF-8 bytes of fixed strings shared with Decrypt,
        /// so both methods must keep them identical for stored values to stay readable. DES needs
        /// each to be 8 bytes, otherwise CreateEncryptor throws.
        /// </summary>
        public static string Encrypt(string textToEncrypt)
        {
            try
            {
                string ToReturn = "";
                string key = "KEY_HERE";
                string ivString = "engineer";
                Byte[] ivByte = new byte[0];
                ivByte = System.Text.Encoding.UTF8.GetBytes(ivString);
                Byte[] keyByte = new byte[0];
                keyByte = System.Text.Encoding.UTF8.GetBytes(key);
                System.IO.MemoryStream ms = null;
                CryptoStream cs = null;
                byte[] inputbyteArray = System.Text.Encoding.UTF8.GetBytes(textToEncrypt);
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    ms = new System.IO.MemoryStream();
                    cs = new CryptoStream(ms, des.CreateEncryptor(keyByte, ivByte), CryptoStreamMode.Write);
                    cs.Write(inputbyteArray, 0, inputbyteArray.Length);
                    // FlushFinalBlock writes the padded last block; without it the output would be
                    // missing its final block.
                    cs.FlushFinalBlock();
                    ToReturn = Convert.ToBase64String(ms.ToArray());
                }
                return ToReturn;
            }
            catch (Exception ex)
            {
                // Failures are rethrown as a plain Exception carrying the same message and inner
                // exception.
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Reverses Encrypt with the same key and IV. Spaces are turned back into '+' first,
        /// because a '+' in Base64 text becomes a space when it passes through URL or form
        /// decoding. Input that is not valid Base64, or was not produced with this key, throws, and
        /// Load_License then reports an invalid result.
        /// </summary>
        public static string Decrypt(string textToDecrypt)
        {
            try
            {
                string ToReturn = "";
                string key = "KEY_HERE";
                string ivString = "engineer";
                Byte[] ivByte = new byte[0];
                ivByte = System.Text.Encoding.UTF8.GetBytes(ivString);
                Byte[] keyByte = new byte[0];
                keyByte = System.Text.Encoding.UTF8.GetBytes(key);
                System.IO.MemoryStream ms = null;
                CryptoStream cs = null;
                byte[] inputbyteArray = new byte[textToDecrypt.Replace(" ", "+").Length];
                inputbyteArray = Convert.FromBase64String(textToDecrypt.Replace(" ", "+"));
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    ms = new System.IO.MemoryStream();
                    cs = new CryptoStream(ms, des.CreateDecryptor(keyByte, ivByte), CryptoStreamMode.Write);
                    cs.Write(inputbyteArray, 0, inputbyteArray.Length);
                    cs.FlushFinalBlock();
                    System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                    ToReturn = encoding.GetString(ms.ToArray());
                }
                return ToReturn;
            }
            catch (Exception ae)
            {
                throw new Exception(ae.Message, ae.InnerException);
            }
        }

        /// <summary>
        /// Appends one line to Logs\ServiceLog.txt under the application base directory, creating
        /// the folder and the file on first use.
        /// </summary>
        public static void WriteToFile(string Message)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\Logs";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string filepath = AppDomain.CurrentDomain.BaseDirectory + "\\Logs\\ServiceLog.txt";
            if (!System.IO.File.Exists(filepath))
            {
                using (System.IO.StreamWriter sw = System.IO.File.CreateText(filepath))
                {
                    sw.WriteLine(Message);
                }
            }
            else
            {
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(filepath))
                {
                    sw.WriteLine(Message);
                }
            }
        }
    }
}
