/*
 * Saves and loads text files under Application.persistentDataPath, storing the text as Base64 of
 * its UTF-8 bytes so ReadFile reverses what WriteFile wrote. Errors are logged rather than thrown:
 * WriteFile returns false and ReadFile returns an empty string, as it also does for a missing
 * file.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager
{
    public static bool WriteFile(string FileName, string Text)
    {
        // Example: "hi" becomes the bytes 68 69 and is stored as "aGk=".
        Text = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(Text));
        try
        {
            // File.Create truncates an existing file, so each write replaces the whole content.
            using (FileStream fileStream = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                {
                    streamWriter.Write(Text);
                    streamWriter.Flush();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return false;
        }
        return true;
    }

    public static string ReadFile(string FileName)
    {
        string path = Application.persistentDataPath + "//" + FileName;
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        string text = string.Empty;
        try
        {
            using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                {
                    text = streamReader.ReadToEnd();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return string.Empty;
        }
        // Decoding runs outside the try, so text that is not valid Base64 throws a FormatException
        // to the caller.
        text = Encoding.UTF8.GetString(System.Convert.FromBase64String(text));
        return text;
    }

    public static void DeleteFile(string FileName)
    {
        string path = Application.persistentDataPath + "/" + FileName;
        if (!File.Exists(path))
        {
            return;
        }
        try
        {
            File.Delete(path);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
}
