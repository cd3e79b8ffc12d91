using System;
using System.IO;

/// <summary>
/// Hands files (logs, battle data) over for the support team. An upload that needs the player's
/// consent is first offered through EventConfirmUploadLogContentsToQqGame, whose handler runs the
/// given action or cancel. The contents are kept under Uploads in the user data folder, from
/// where they are collected.
/// </summary>
public static class FileUploader
{
    public const string UploadFolder = "Uploads";

    public delegate void UploadContentsAction(byte[] contents, string contentsName, string nickname, bool needConfirm);

    public delegate void UploadContentsCancel(byte[] contents, string contentsName, string nickname);

    public delegate void ConfirmUploadContentsHandler(UploadContentsAction action, UploadContentsCancel cancel, string whatToUpload, byte[] contents, string contentsName, string nickname);

    public static event ConfirmUploadContentsHandler EventConfirmUploadLogContentsToQqGame;

    /// <summary>
    /// Raised when an upload is declined or fails.
    /// </summary>
    public static event UploadContentsCancel EventUploadContentsToQqGameCancel;

    /// <summary>
    /// With needConfirm and a confirmation handler attached, only asks; the handler calls back
    /// here (without confirmation) or cancels. Otherwise the contents are uploaded at once.
    /// </summary>
    public static void UploadContents(byte[] contents, string contentsName, string nickname, bool needConfirm)
    {
        ConfirmUploadContentsHandler confirm = EventConfirmUploadLogContentsToQqGame;
        if (needConfirm && confirm != null)
        {
            string whatToUpload = string.Format("Upload {0} ({1} bytes)?", contentsName, contents.Length);
            confirm(UploadContents, CancelUpload, whatToUpload, contents, contentsName, nickname);
            return;
        }

        FileStream fs = WICore.GetFileStreamFromUserData(Path.Combine(UploadFolder, contentsName), FileMode.Create, FileAccess.Write, FileShare.Read);
        if (fs == null)
        {
            CancelUpload(contents, contentsName, nickname);
            return;
        }
        fs.Write(contents, 0, contents.Length);
        fs.Close();
        WICore.GeneralLog(string.Format("FileUploader: uploaded {0} ({1} bytes) for {2}", contentsName, contents.Length, nickname));
    }

    private static void CancelUpload(byte[] contents, string contentsName, string nickname)
    {
        UploadContentsCancel cancel = EventUploadContentsToQqGameCancel;
        if (cancel != null)
        {
            cancel(contents, contentsName, nickname);
        }
    }
}
