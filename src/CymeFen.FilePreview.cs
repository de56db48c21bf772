  /*
   * Shows a selected message in the form's preview pane, for messages from either a MAPI folder
   * list or an MBOX list. Each Show method uses the header's number as an index into a header list
   * and into the folder's message list, and copies the header fields into the text boxes. It then
   * writes every named attachment into the temp folder, lists it with an icon, writes one body
   * file into that same folder and points the embedded browser at it. The body is chosen as HTML
   * first, then plain text, then a fallback. Errors are swallowed at every level, so a failure
   * leaves the pane partly updated instead of raising.
   */
  using System;
  using System.Data;
  using System.Windows.Forms;
  using System.IO;
  using System.Management;
  using Aspose.Email;
  using Aspose.Email.Mapi;

  namespace CymeFen
  {
    public partial class CymeFen : Form
    {
      /// <summary>
      /// Fills the preview from a MAPI message; a null header leaves the pane unchanged. The
      /// header's number must be a valid position in both searchResultHeaders and
      /// selectedFolder.MessageList, because the same index picks from both.
      /// </summary>
      private void ShowMapiMessage(clsMessageHeader selectedHeader)
      {
        if(selectedHeader!=null)
        {
          try
          {
            int index   = selectedHeader.no;
            clsMessageHeader header=searchResultHeaders[index];
            MapiMessage message=selectedFolder.MessageList[index];
            fromTextBox.Text=header.szFrom;
            subjectTextBox.Text=header.szSubject;
            dateTextBox.Text=header.szDate;
            toTextBox.Text=header.szTO;
            ccTextBox.Text=header.szCC;

            // Clearing here, before the inner try, removes the previous message's attachments even
            // if the inner block fails early.
            attachmentListView.Items.Clear();
            // Stays empty unless a body branch sets it, and the check before navigation relies on
            // that.
            string bodyPath="";
            try
            {
              attachmentListView.Items.Clear();

              // count is read once, before the loop starts. Attachments without a file name are
              // skipped entirely, so they are neither written nor listed.
              for(int count=message.Attachments.Count,attachmentIndex=0;attachmentIndex<count;attachmentIndex++)
              {
                if(message.Attachments[attachmentIndex].FileName!=null)
                {
                  string fileName=message.Attachments[attachmentIndex].FileName.ToString();
                  // A fixed substring from the string table is removed from the name before
                  // GetAttachmentFileName adjusts it. The result is joined straight onto
                  // EDBTempPath, so that path has to end with a separator.
                  fileName=fileName.Replace(StringLookup.StringTable.GetString(17392),"");
                  fileName=GetAttachmentFileName(fileName);
                  string filePath=EDBTempPath+fileName;
                  try
                  {
                    // If the write fails, the failure is ignored and the attachment is still
                    // listed below, so its icon is looked up for a path that may not exist.
                    if(message.Attachments[attachmentIndex].BinaryData!=null)
                    {
                      WriteBytesToFile(filePath,message.Attachments[attachmentIndex].BinaryData);
                    }
                  }
                  catch(Exception)
                  {
                  }

                  try
                  {
                    attachmentListView.Items.Add(fileName,iconManager.AddFileIcon(filePath));
                  }
                  catch(Exception)
                  {
                  }
                }
              }

              // The existing file is deleted before writing, although a StreamWriter opened with
              // append set to false would also truncate it.
              if(message.BodyHtml!=null)
              {
                bodyPath=EDBTempPath+StringLookup.StringTable.GetString(35522);
                if(File.Exists(bodyPath))
                {
                  File.Delete(bodyPath);
                }
                using(StreamWriter htmlWriter=new StreamWriter(bodyPath,false,System.Text.Encoding.UTF8))
                {
                  htmlWriter.Write(message.BodyHtml.ToString());
                  htmlWriter.Close();
                }
              }
              else if(message.Body!=null)
              {
                bodyPath=EDBTempPath+StringLookup.StringTable.GetString(35544);
                if(File.Exists(bodyPath))
                {
                  File.Delete(bodyPath);
                }
                using(StreamWriter textWriter=new StreamWriter(bodyPath,false,System.Text.Encoding.UTF8))
                {
                  textWriter.Write(message.Body.ToString());
                  textWriter.Close();
                }
              }
              else
              {
                // The RTF fallback writes to the same file name as the HTML branch, not to the
                // plain-text one.
                bodyPath=EDBTempPath+StringLookup.StringTable.GetString(35522);
                if(File.Exists(bodyPath))
                {
                  File.Delete(bodyPath);
                }
                using(StreamWriter rtfWriter=new StreamWriter(bodyPath,false,System.Text.Encoding.UTF8))
                {
                  RtfDecompressor decompressor=new RtfDecompressor();
                  // BodyRtf is turned back into raw bytes, two per character, and passed to the
                  // decompressor; the decompressor's output becomes the body file's content.
                  rtfWriter.Write(decompressor.Lzfu_decomress(GetUnicodeBytes(message.BodyRtf)));
                  rtfWriter.Close();
                }
              }

              // Navigation happens only when a branch produced a file. An exception in any earlier
              // step skips it, and the browser keeps showing the previous message.
              if(bodyPath!=""&&File.Exists(bodyPath))
              {
                OfferBrowser.Url=new Uri(bodyPath);
              }
            }
            catch(Exception)
            {
            }
          }
          catch
          {
          }
        }
      }

      /// <summary>
      /// Copies each UTF-16 code unit of text as two bytes in memory order, with no encoding step;
      /// on a little-endian machine "AB" gives 41 00 42 00. A null text throws at text.Length.
      /// </summary>
      private static byte [] GetUnicodeBytes(string text)
      {
        byte [] bytes=new byte [text.Length*2];
        Buffer.BlockCopy(text.ToCharArray(),0,bytes,0,bytes.Length);
        return bytes;
      }

      /// <summary>
      /// Fills the preview from an MBOX message, using messageHeaders and
      /// selectedFolder.MBOXMessageList, both indexed by the header's number.
      /// </summary>
      private void ShowMboxMessage(clsMessageHeader selectedHeader)
      {
        if(selectedHeader!=null)
        {
          try
          {
            int index   = selectedHeader.no;
            clsMessageHeader header=messageHeaders[index];
            Mime message=selectedFolder.MBOXMessageList[index];
            fromTextBox.Text=header.szFrom;
            subjectTextBox.Text=header.szSubject;
            dateTextBox.Text=header.szDate;
            toTextBox.Text=header.szTO;
            ccTextBox.Text=header.szCC;

            attachmentListView.Items.Clear();
            string bodyPath="";
            try
            {
              attachmentListView.Items.Clear();

              for(int count=message.Attachments.Length,attachmentIndex=0;attachmentIndex<count;attachmentIndex++)
              {
                // An attachment is kept if either name source is set. The Content-Disposition file
                // name wins, and the Content-Type name is used only when the first is missing or
                // empty.
                if(message.Attachments[attachmentIndex].ContentDisposition_FileName!=null||message.Attachments[attachmentIndex].ContentType_Name!=null)
                {
                  string fileName="";
                  if(message.Attachments[attachmentIndex].ContentDisposition_FileName!=null)
                  {
                    fileName=message.Attachments[attachmentIndex].ContentDisposition_FileName.ToString();
                  }
                  if(fileName==""&&message.Attachments[attachmentIndex].ContentType_Name!=null)
                  {
                    fileName=message.Attachments[attachmentIndex].ContentType_Name;
                  }
                  fileName=fileName.Replace(StringLookup.StringTable.GetString(17392),"");
                  fileName=GetAttachmentFileName(fileName);
                  string filePath=EDBTempPath+fileName;
                  try
                  {
                    if(message.Attachments[attachmentIndex].Data!=null)
                    {
                      WriteBytesToFile(filePath,message.Attachments[attachmentIndex].Data);
                    }
                  }
                  catch(Exception)
                  {
                    // The encoded form is written to the same path only if writing the decoded
                    // Data throws.
                    try
                    {
                      if(message.Attachments[attachmentIndex].DataEncoded!=null)
                      {
                        WriteBytesToFile(filePath,message.Attachments[attachmentIndex].DataEncoded);
                      }
                    }
                    catch(Exception)
                    {
                    }
                  }
                  
                  try
                  {
                    attachmentListView.Items.Add(fileName,iconManager.AddFileIcon(filePath));
                  }
                  catch(Exception)
                  {
                  }
                }
              }
              if(message.BodyHtml!=null)
              {
                bodyPath=EDBTempPath+StringLookup.StringTable.GetString(35522);
                if(File.Exists(bodyPath))
                {
                  File.Delete(bodyPath);
                }
                using(StreamWriter htmlWriter=new StreamWriter(bodyPath,false,System.Text.Encoding.UTF8))
                {
                  htmlWriter.Write(message.BodyHtml.ToString());
                  htmlWriter.Close();
                }
              }
              else if(message.BodyText!=null)
              {
                bodyPath=EDBTempPath+StringLookup.StringTable.GetString(35544);
                if(File.Exists(bodyPath))
                {
                  File.Delete(bodyPath);
                }
                using(StreamWriter textWriter=new StreamWriter(bodyPath,false,System.Text.Encoding.UTF8))
                {
                  textWriter.Write(message.BodyText.ToString());
                  textWriter.Close();
                }
              }
              else
              {
                // With no HTML or text body, the plain-text file name is used, and each MIME
                // entity that carries data is written to it in turn.
                bodyPath=EDBTempPath+StringLookup.StringTable.GetString(35544);
                if(File.Exists(bodyPath))
                {
                  File.Delete(bodyPath);
                }

                int entityCount=message.MimeEntities.Length;
                if(entityCount>0)
                {
                  for(int entityIndex=0;entityIndex<entityCount;entityIndex++)
                  {
                    MimeEntity entity=message.MimeEntities[entityIndex];
                    if(entity.Data!=null)
                    {
                      byte [] entityData=entity.Data;
                      WriteBytesToFile(bodyPath,entityData);
                    }
                  }
                }
                else
                {
                  // With no entities, an empty file is created so the browser still navigates away
                  // from the old message.
                  using(StreamWriter emptyWriter=new StreamWriter(bodyPath,false,System.Text.Encoding.UTF8))
                  {
                    emptyWriter.Write("");
                    emptyWriter.Close();
                  }
                }
              }
              if(bodyPath!=""&&File.Exists(bodyPath))
              {
                OfferBrowser.Url=new Uri(bodyPath);
              }
            }
            catch(Exception)
            {
            }
          }
          catch
          {
          }
        }
      }

      /// <summary>
      /// Lets a temporary RichTextBox parse the RTF and returns its plain text; the control is
      /// disposed when the using block ends. Invalid RTF makes the Rtf setter throw, and that
      /// exception is not caught here.
      /// </summary>
      private string ConvertRtfToText(string rtf)
      {
        string text="";
        using (RichTextBox richTextBox=new RichTextBox())
        {
          richTextBox.Rtf=rtf;
          text=richTextBox.Text;
        }
        return text;
      }
    }
  }
