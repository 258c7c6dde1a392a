/*
 * Runs an open or save file dialog in an additively loaded scene. OpenFileDialog or SaveFileDialog
 * stores its settings in static fields and loads FileBrowserScene. The FileBrowser in that scene
 * reads those settings in OnEnable and fills the list through UpdateBrowserWindow. Drive, folder
 * and back rows go through LoadDirectoryPath, and file rows go through OnFileClick. A confirmed
 * choice ends in CloseFileDialog, which unloads the scene, remembers the folder and passes the
 * full path to the caller's ReturnMethod; OnCancel passes an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class FileBrowser : MonoBehaviour
{
    /// <summary>
    /// Receives the chosen full path, or an empty string when the dialog is cancelled.
    /// </summary>
    public delegate void ReturnMethod(string path);

    //Static values
    private static string _path = string.Empty;
    /// <summary>
    /// These statics carry the settings from the static dialog call into the instance the scene
    /// load creates. _path is either empty, meaning the drive list, or a directory ending with a
    /// separator.
    /// </summary>
    private static string _fileName = string.Empty;
    /// <summary>
    /// Holds one or more search patterns separated by '|', each passed to Directory.GetFiles.
    /// </summary>
    private static string _ext = string.Empty;
    private static string _fileBrowserText = string.Empty;
    private static ReturnMethod _returnMethod;
    private enum FileBrowserMode { Open, Save };
    private static FileBrowserMode fileBrowserMode;
    private static Sprite _fileIconReplacment;
    private static string _saveButtonText;
     
    //Script services
    [Header("Header")]
    
    public Text fileBrowserHead;
    [Header("NewDirectory")]
    //Input field for creating new directory
    public GameObject createNewDirectory;
    public InputField directoryName;
     

    [Header("BrowserWindow")]
    public GameObject browserPanel;
    public GameObject filePanel;
     
    //Down panels for browser window
    [Header("DownPanel")]
    public GameObject openPanel;
    public GameObject savePanel;
    //Open link text
    public Text linkTextOpenFile;
    //Save link text
    public Text linkTextSaveFile;
    //Save file name
    public InputField fileNameTextSaveFile;
    public Text saveButtonText;
    public Button saveButton;
    //Icons for files and logical drives
    [Header("Icons")]
    public Sprite logicalDriveIcon;
    public Sprite fileIcon;
    public Sprite directoryIcon;
    public Sprite directoryBackIcon;
     
    [Header("MessegeBoxes")]
    //Error panel
    public GameObject errorPanel;
    public GameObject overridePanel;
    public Text overrideText;
    //Open file message box
    public GameObject openFilePanel;
    public Text openFileText;
    public Button yesOpenFileButton;
     
    private void OnEnable()
    {
        // Runs after the scene load, so a dialog method must have filled the statics first.
        fileBrowserHead.text = _fileBrowserText;
         

        if (_fileIconReplacment)
        {
            fileIcon = _fileIconReplacment;
        }

        if (fileBrowserMode == FileBrowserMode.Open)
        {
            openPanel.SetActive(true);
            // Path labels are shortened to 70 characters in open mode and to 60 in save mode, here
            // and on every later update.
            linkTextOpenFile.text = GetShorterPath(_path, 70);
        }
        else
        {
            savePanel.SetActive(true);
            createNewDirectory.SetActive(true);

            
            linkTextSaveFile.text = GetShorterPath(_path,60);
            fileNameTextSaveFile.text = _fileName;
            saveButtonText.text = _saveButtonText;
           
        }
        UpdateBrowserWindow();
    }

    //Method for loading scene with file browser
    public static void OpenFileDialog(string text, string path, string ext, ReturnMethod returnMethod, Sprite fileIconReplacment = null)
    {
        _fileIconReplacment = fileIconReplacment;
        _fileBrowserText = text;
        _returnMethod = returnMethod;
        // GetStartPath may return empty, which opens the dialog on the drive list.
        _path = GetStartPath(path);
        _ext = ext;
        fileBrowserMode = FileBrowserMode.Open;
        SceneManager.LoadScene("FileBrowserScene", LoadSceneMode.Additive);
    }
    //Method for loading scene with file browser
    public static void SaveFileDialog(string text, string path, string fileName, string ext, ReturnMethod returnMethod, Sprite fileIconReplacment = null, string saveButtonText = "Save")
    {
        _fileIconReplacment = fileIconReplacment;
        _saveButtonText = saveButtonText;
        _fileBrowserText = text;
        _returnMethod = returnMethod;
        _path = GetStartPath(path);
        _ext = ext;
        _fileName = fileName;
        fileBrowserMode = FileBrowserMode.Save;
        SceneManager.LoadScene("FileBrowserScene", LoadSceneMode.Additive);
    }

    public static string GetStartPath(string defPath)
    {
        // The folder last chosen in wins if it still exists; a stale entry is deleted so it is not
        // tried again.
        if (PlayerPrefs.HasKey("SaveDirectory"))
        {
            string prefPath = PlayerPrefs.GetString("SaveDirectory");
            if (Directory.Exists(prefPath))
            {
                return prefPath;
            }
            PlayerPrefs.DeleteKey("SaveDirectory");
        }
        if (Directory.Exists(defPath))
        {
            return defPath;
        }
        return string.Empty;
    }

    //Cancel button void
    public void OnCancel()
    {
        
        SceneManager.UnloadSceneAsync("FileBrowserScene");
        // Callers must treat an empty string as a cancel.
        _returnMethod(string.Empty);
    }

    //On file click void
    public void OnFileClick(string path)
    {
        if (fileBrowserMode == FileBrowserMode.Open)
        {
            openFilePanel.SetActive(true);
            _fileName = Path.GetFileName(path);
            openFileText.text = GetName.GetBtn("areyousure") + "\n" + ShortFileName(_fileName,20);
            // Listeners are cleared first so the Yes button returns only the most recently clicked
            // file.
            yesOpenFileButton.onClick.RemoveAllListeners();
            yesOpenFileButton.onClick.AddListener(() => 
            {
                CloseFileDialog(path);
            });
        }
        else 
        {
            overridePanel.SetActive(true);
            _fileName = Path.GetFileName(path);
            string tempData = Path.GetFileNameWithoutExtension(_fileName);
            // The name field gets the name without its extension, cut to 32 characters, the same
            // limit FileNameFilter enforces.
            if (tempData.Length > 32)
            {
                tempData = tempData.Substring(0, 32);
            }
            fileNameTextSaveFile.text = tempData;
            // Clicking a file in save mode also moves _path to that file's folder, so
            // OnOverrideFile writes there.
            _path = GetSubPath(path);
            overrideText.text = GetName.GetBtn("areyousure") + "\n" + ShortFileName(_fileName,20);
        }
    }

    public void OnClickSave()
    {
        // CheckExtension forces the dialog's extension; for example, notes.md becomes notes.txt
        // when _ext is *.txt.
        string newFileName = CheckExtension(_fileName);
        string path = _path + newFileName;

        // An existing file needs confirmation through the override panel, which leads to
        // OnOverrideFile; a new file returns at once.
        if (File.Exists(path))
        {
            overridePanel.SetActive(true);
            overrideText.text = GetName.GetBtn("areyousure") + "\n" + ShortFileName(_fileName,20);
        }
        else
        {
            CloseFileDialog(path);
        }
    }

    public void OnOverrideFile()
    {
        CloseFileDialog(_path + CheckExtension(_fileName));
    }

    //Create new directory
    public void OnClickCreateNewDirectory()
    {
         
        // The trailing separator keeps _path in the separator-terminated form that the other path
        // helpers expect.
        _path = _path + directoryName.text + Path.DirectorySeparatorChar;
        // _path moves into the named folder even if it already existed.
        if (!Directory.Exists(_path))
        {
            Directory.CreateDirectory(_path);
        }
        linkTextSaveFile.text = GetShorterPath(_path,60);
        UpdateBrowserWindow();
    }

    public void OnSaveNameChange()
    {
        _fileName = fileNameTextSaveFile.text;
    }

    //Close dialod
    private void CloseFileDialog(string path)
    {
        SceneManager.UnloadSceneAsync("FileBrowserScene");
        // GetSubPath yields the chosen file's folder, which GetStartPath opens the next time.
        PlayerPrefs.SetString("SaveDirectory", GetSubPath(path));
        Debug.Log("File Browser Return: " + path);
        // UnloadSceneAsync only starts the unload, so the callback runs while the browser scene is
        // still loaded.
        _returnMethod(path);
    }

    //Set new path
    private void LoadDirectoryPath(string path)
    {
        string oldPath = _path;
        _path = path;
        if (fileBrowserMode == FileBrowserMode.Open)
        {
            linkTextOpenFile.text = GetShorterPath(_path, 70);
        }
        else
        {
            linkTextSaveFile.text = GetShorterPath(_path, 60);
        }
        // A folder that cannot be listed, such as one the process may not read, makes
        // UpdateBrowserWindow throw. The old path and label are then restored and listed again.
        try
        {
            UpdateBrowserWindow();
        }
        catch
        {
            _path = oldPath;
            if (fileBrowserMode == FileBrowserMode.Open)
            {
                linkTextOpenFile.text = GetShorterPath(_path, 70);
            }
            else
            {
                linkTextSaveFile.text = GetShorterPath(_path, 60);
            }
            UpdateBrowserWindow();
        }
    }

    //Update browser window
    private void UpdateBrowserWindow()
    {
        string path = _path;
        // For example, '*.png|*.jpg' gives two patterns, each searched separately.
        string[] ext = _ext.Split('|');

        // Old rows are queued for destruction before new ones are built; Destroy takes effect at
        // the end of the frame.
        List<GameObject> delObjects = new List<GameObject>();
        foreach (Transform value in browserPanel.transform)
        {
            delObjects.Add(value.gameObject);
        }
         
        foreach (GameObject value in delObjects)
        {
            if (value)
            {
                Destroy(value);
            }
        }
        //obj for size controll
        int objCount = 0;
        // At the drive list, saving and creating a folder are disabled, and FileNameFilter keeps
        // the submit button off.
        if (path == string.Empty)
        {
            //If its save window then not interactable
            if (fileBrowserMode == FileBrowserMode.Save)
            {
                saveButton.interactable = false;
                fileNameTextSaveFile.GetComponent<FileNameFilter>().submitButtonByDefault = false;
                createNewDirectory.GetComponent<Button>().interactable = false;
            }
            //Get logical drives path
            string[] drives = Directory.GetLogicalDrives();
            //Go on all drives
            foreach (string drive in drives)
            {
                //Creat panel for browser window
                GameObject tempObj = Instantiate(filePanel, browserPanel.transform);
                FilePanel tempFilePanel = tempObj.GetComponent<FilePanel>();
                tempFilePanel.texts[0].text = drive;
                tempFilePanel.images[0].sprite = logicalDriveIcon;
                tempObj.name = drive;

                //Add method on click
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                // Each lambda captures its own drive string, so every row opens its own drive.
                entry.callback.AddListener((eventData) => { LoadDirectoryPath(drive); });
                tempObj.GetComponent<EventTrigger>().triggers.Add(entry);
            }
            //Set obj count
            objCount = drives.Length;
        }
        else
        {
            //If its save window then interactable
            if (fileBrowserMode == FileBrowserMode.Save)
            {
                saveButton.interactable = true;
                fileNameTextSaveFile.GetComponent<FileNameFilter>().submitButtonByDefault = true;
                createNewDirectory.GetComponent<Button>().interactable = true;
            }
            //Obj for size controll
            int errorObjCount = 0;
            //Add back logic.drive
            GameObject tempObj = Instantiate(filePanel, browserPanel.transform);
            FilePanel tempFilePanel = tempObj.GetComponent<FilePanel>();
            // The back row opens the parent from GetSubPath. For a drive root that parent is
            // empty, which returns to the drive list.
            tempFilePanel.texts[0].text = @"\..";
            tempFilePanel.images[0].sprite = directoryBackIcon;
            tempObj.name = @"\ ..";

            //Add method on click
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((eventData) => { LoadDirectoryPath(GetSubPath(path)); });
            tempObj.GetComponent<EventTrigger>().triggers.Add(entry);
            //Find all directories by path
            string[] directoryPaths = Directory.GetDirectories(path);
            //Go all paths
            foreach (string directoryPath in directoryPaths)
            {
                // Directory paths get a trailing separator here, as _path expects.
                string tempDirectory = directoryPath + Path.DirectorySeparatorChar;
                //Protect from false folder
                if (!CheckDirectory(tempDirectory))
                {
                    // Hidden folders, and hidden files below, are skipped and counted so the row
                    // count stays right.
                    errorObjCount++;
                    continue;
                }
                //Creat panel for browser window
                tempObj = Instantiate(filePanel, browserPanel.transform);
                tempFilePanel = tempObj.GetComponent<FilePanel>();
                // The label comes from the path without a trailing separator, so GetDirectoryName
                // returns the last folder name.
                tempFilePanel.texts[0].text = ShortName(GetDirectoryName(directoryPath), 60);
                tempFilePanel.images[0].sprite = directoryIcon;
                tempObj.name = tempDirectory;


                //Add method on click
                entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((eventData) => { LoadDirectoryPath(tempDirectory); });
                tempObj.GetComponent<EventTrigger>().triggers.Add(entry);
            }
            //Find all files in directories
            List<string> filePaths = new List<string>();
            foreach (string value in ext)
            {
                filePaths.AddRange(Directory.GetFiles(path, value));
            }
            //Go al files
            foreach (string file in filePaths)
            {
                //Protect from false file
                if (!CheckFile(file))
                {
                    errorObjCount++;
                    continue;
                }
                //Creat panel for browser window
                tempObj = Instantiate(filePanel, browserPanel.transform);
                tempFilePanel = tempObj.GetComponent<FilePanel>();
                tempFilePanel.texts[0].text = ShortFileName(file, 60);
                tempFilePanel.images[0].sprite = fileIcon;
                tempObj.name = file;

                //Add method on click
                entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((eventData) => { OnFileClick(file); });
                tempObj.GetComponent<EventTrigger>().triggers.Add(entry);
            }
            //Set obj count
            objCount = directoryPaths.Length + filePaths.Count + 1 - errorObjCount;
        }
        //Update scrollve view
        RectTransform panelTransform = browserPanel.GetComponent<RectTransform>();
        RectTransform filePanelTransform = filePanel.GetComponent<RectTransform>();
        // Scrolls the list back to the top before resizing it.
        panelTransform.localPosition = new Vector3(panelTransform.localPosition.x, 0, panelTransform.localPosition.z);
        // The height fits objCount rows with spacing between them. For example, rows 30 high with
        // spacing 5 and 5 rows give 150 + 20 = 170.
        panelTransform.sizeDelta = new Vector2(panelTransform.sizeDelta.x, filePanelTransform.sizeDelta.y * objCount + browserPanel.GetComponent<VerticalLayoutGroup>().spacing * (objCount - 1));
    }

    //Check attributes
    private bool CheckFile(string path)
    {
        FileInfo fi = new FileInfo(path);
        // True only when the Hidden attribute is clear.
        return ((int)fi.Attributes & (int)FileAttributes.Hidden) != (int)FileAttributes.Hidden;
    }
    //Check attributes
    private bool CheckDirectory(string path)
    {
        DirectoryInfo di = new DirectoryInfo(path);
        return ((int)di.Attributes & (int)FileAttributes.Hidden) != (int)FileAttributes.Hidden;
    }
    //Get short path string 
    private string GetShorterPath(string path, int maxLenght)
    {
        // Paths shorter than maxLenght, and paths with fewer than three backslash-separated parts,
        // are returned unchanged.
        if (path == string.Empty || path.Length < maxLenght)
        {
            return path;
        }
        // Only backslash splits here, while GetDirectoryName and GetSubPath also accept '/'.
        char split = @"\"[0];
        string[] strings = path.Split(split);
        if (strings.Length < 3)
        {
            return path;
        }
        // The + 4 reserves room for the backslash and three dots inserted after the root.
        int curLenght = strings[0].Length + 4;
        string outPath = string.Empty;

        // strings[Length - 2] is the last folder name, because a directory path ends with a
        // separator and so its last part is empty.
        if (strings[strings.Length - 2].Length + curLenght > maxLenght)
        {
            if (strings.Length > 3)
            {
                outPath = strings[0] + split + "..." + split;
                curLenght += 4;
            }
            else
            {
                outPath = strings[0] + split;
            }
            // The last name is cut to maxLenght - curLenght characters. For example, max 60 with
            // root C: and more than three parts gives 60 - 10 = 50 characters, then dots.
            int offset = strings[strings.Length - 2].Length - maxLenght + curLenght;
            outPath += strings[strings.Length - 2].Substring(0, strings[strings.Length - 2].Length - offset) + "...";
        }
        else
        {
            // Parts are prepended from the end while the running length fits. For example,
            // C:\aaaa\bbbbbbbb\cccccc\ with max 20 keeps the empty last part and cccccc, stops at
            // bbbbbbbb at 23, and gives C:\...\cccccc\.
            for (int i = strings.Length - 1; i > 0; i--)
            {
                curLenght += strings[i].Length + 1;
                if (curLenght > maxLenght)
                {
                    break;
                }
                outPath = split + strings[i] + outPath;
            }
            outPath = strings[0] + split + "..." + outPath;
        }

        return outPath;
    }
    //Get short 
    public string ShortFileName(string name, int size)
    {
        // Drops the folder and extension before shortening.
        string tempString = Path.GetFileNameWithoutExtension(name);
        return ShortName(tempString, size);
    }
    //Get short 
    public string ShortName(string name, int size)
    {
        if (name.Length > size)
        {
            // The result is exactly size long; for example, size 20 keeps 17 characters and adds
            // three dots.
            name = name.Substring(0, size - 3) + "...";
        }
        return name;
    }
    //Get directory name
    private string GetDirectoryName(string path)
    {
        int i = path.Length - 1;
        string outString = string.Empty;
        char split = @"\"[0];
        for (; i >= 0; i--)
        {
            // Scans back to the last backslash or slash and returns what follows it, so a path
            // ending in a separator gives empty.
            if (path[i] == split || path[i] == '/')
            {
                break;
            }
            else
            {
                outString = string.Empty + path[i] + outString;
            }
        }
        return outString;
    }

    //Get sub path
    private string GetSubPath(string path)
    {
        // Starting at Length - 2 skips a trailing separator, so a folder path yields its parent.
        // For example, C:\a\b\ gives C:\a\, and C:\a\f.txt also gives C:\a\.
        int i = path.Length - 2;
        char split = @"\"[0];
        for (; i >= 0; i--)
        {
            if (path[i] == split || path[i] == '/')
            {
                break;
            }
        }
        // A separator at index 0, as in /home/, yields empty. So does no separator at all, as in
        // C:\, where i ends at -1 and Substring(0, 0) is taken. Either way the result is the drive
        // list.
        if (i == 0)
        {
            return string.Empty;
        }
        return path.Substring(0, i + 1);
    }

    //Set extension
    private string CheckExtension(string fileName)
    {
        if (_ext.Length > 1)
        {
            // Compares the text after the last dot in _ext with the text after the last dot in the
            // name. On a mismatch the name's own last extension is dropped, if it has one, and
            // _ext's is appended; for example, notes becomes notes.txt for *.txt.
            string[] oldExt = _ext.Split('.');
            string[] oldFileName =  fileName.Split('.');
            //Check extencion
            if (oldExt[oldExt.Length - 1] != oldFileName[oldFileName.Length-1])
            {
                if (oldFileName.Length > 1)
                {
                    fileName = oldFileName[0];
                    for (int i = 1; i < oldFileName.Length - 1; i++)
                    {
                        fileName += "." + oldFileName[i];
                    }
                }
                fileName = fileName + "." + oldExt[oldExt.Length - 1];
            }
        }
        return fileName;
    }
}
