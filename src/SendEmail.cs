/*
 * Sends one notification message by SMTP using settings read from CommonMethods, and places the
 * configured body text after the caller's message. Any failure is written to a file through
 * CommonMethods.WriteToFile along with the current time, and the method returns without
 * rethrowing, so callers cannot tell whether the mail was sent.
 */
using System;
using System.Net;
using System.Net.Mail;


namespace WebDashboard
{
    class SendEmail
    {
        public static void email_send(string strMessage)
        {
            System.Net.Mail.MailMessage mail = null;
            System.Net.Mail.SmtpClient objSMTP_Client = null;
            try
            {
                mail = new System.Net.Mail.MailMessage();
                objSMTP_Client = new System.Net.Mail.SmtpClient(CommonMethods.EmailSMTP);
                mail.From = new System.Net.Mail.MailAddress(CommonMethods.EmailFrom);
                mail.To.Add(CommonMethods.EmailTo);

                // CC and BCC are added only when not empty, because adding an empty address string
                // to the collection throws.
                if (CommonMethods.EmailCC != "")
                {
                    mail.CC.Add(CommonMethods.EmailCC);
                }

                if (CommonMethods.EmailBCC != "")
                {
                    mail.Bcc.Add(CommonMethods.EmailBCC);
                }

                mail.Subject = CommonMethods.EmailSubject;
                // The body is built as the caller's message, a space, a line break, and then the
                // configured body text.
                mail.Body = strMessage + " " + Environment.NewLine + CommonMethods.EmailBody;

                // EmailPort must be integer text. Otherwise int.Parse throws, and the failure is
                // logged without a send.
                objSMTP_Client.Port = int.Parse(CommonMethods.EmailPort);
                objSMTP_Client.Credentials = new System.Net.NetworkCredential(CommonMethods.EmailID, CommonMethods.EmailPass);
                objSMTP_Client.EnableSsl = CommonMethods.EmailisSSL;

                objSMTP_Client.Send(mail);
            }
            catch (Exception ex)
            {
                CommonMethods.WriteToFile(ex.Message + " - " + DateTime.Now);
            }
            finally
            {
                // Both are released whether the send succeeds or fails.
                mail?.Dispose();
                objSMTP_Client?.Dispose();
            }
        }
    }
}
