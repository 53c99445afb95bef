/*
 * Records an online game's message traffic to a per-game text file and uploads log files to a log
 * server. CreateFile names the file from user, player and game ids under the persistent data path.
 * About four seconds later, Update writes a version and system-info header and marks
 * identification ready. After that, LogReception and LogRoundStarting queue lines in a static list
 * that Update flushes to the file roughly every four seconds. Separately, Update posts one unsent
 * log file about every five seconds and renames it with a _SENT suffix on success; Start deletes
 * files already marked sent.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.garrarel.carcassonne
{
  public class CommunicationLog : MonoBehaviour
  {
    /// <summary>
    /// One timer serves both the header delay and the flush interval. It resets to zero after each
    /// period longer than 4 seconds.
    /// </summary>
    private static float mTimerTime = 0f;
    private static float mTimerTimeMax = 4f;
    /// <summary>
    /// Pending lines; LogReceivedMessages writes them oldest first and empties the list.
    /// </summary>
    private static List<string> m_RxMessageStack = new List<string>();
    private static int mRounds = 0;
    /// <summary>
    /// Paces uploads: one file is posted each time this accumulates past 5 seconds.
    /// </summary>
    private static float m_TimerTimeMessageSent = 0f;
    private static float m_TimerTimeMessageSentMax = 5f;

    /// <summary>
    /// Built once, on the first upload check, from the .txt files present at that moment; files
    /// created later are not added.
    /// </summary>
    private List<string> m_FilesToSendByEmail;

    /// <summary>
    /// Index of the last file handed to PostFiles, -1 before any. It advances before posting, so a
    /// file whose upload fails is not posted again while this component lives.
    /// </summary>
    private int m_FileSentIndex = -1;

    /// <summary>
    /// Placeholders are filled as user id, player id, then game id.
    /// </summary>
    private const string RECEPTION_PATH = "OnlineGameCommLog_{0}_{1}_{2}.txt";
    private const string SYSTEM_INFO_TAG = "$";
    private const string SYSTEM_INFO_LINE_TAG = "!";
    private const string LOG_VERSION_TAG = "<LOG_VERSION>";
    private const string SENT_TAG = "_SENT";
    private const string AI_TAG = "<AI>";

    private const int CURRENT_LOG_VERSION = 0;

    /// <summary>
    /// Shared switch read by IsReadyToLog and Update. Start copies the inspector value m_Activated
    /// into it.
    /// </summary>
    public static bool m_IsActivated = true;
    public bool m_Activated = true;

    private GameObject m_GameObjectReference;

    private static string mReceiveCommunicationLog;

    /// <summary>
    /// Set once the header has been written. Until then lines passed to LogReception are dropped.
    /// </summary>
    public static bool m_IdentificationReady;

    /// <summary>
    /// Creates a text file using some parameters
    /// </summary>
    /// <param name="aGameId">Game Identifier</param>
    /// <param name="aPlayerId">Player Identifier</param>
    /// <param name="aUserId">User Identifier</param>
    public static void CreateFile(string aGameId, string aPlayerId, string aUserId)
    {
      // Starting a new file discards lines still pending for the previous one, restarts round
      // numbering so the next banner reads Round 1, and restarts the timer.
      ClearMessages();

      mRounds = 0;
      mTimerTime = 0f;

      mReceiveCommunicationLog = string.Format(RECEPTION_PATH, aUserId, aPlayerId, aGameId);
      mReceiveCommunicationLog = Path.Combine(Application.persistentDataPath, mReceiveCommunicationLog);

      // An existing file for the same ids is kept and appended to.
      if (!File.Exists(mReceiveCommunicationLog))
      {
        File.CreateText(mReceiveCommunicationLog).Close();
      }
    }

    void AppendFilesToList(string[] newFiles)
    {
      for (int i = 0; i < newFiles.Length; i++)
      {
        string fileName = newFiles[i];
        // Only paths containing OnlineGameCommLog and lacking _SENT are queued for upload.
        if (fileName.Contains("OnlineGameCommLog") && !fileName.Contains(SENT_TAG))
        {
          m_FilesToSendByEmail.Add(fileName);
        }
      }
    }

    void DeleteSentMessages()
    {
      // Searches the persistent data path recursively and deletes every log already marked sent.
      string[] allFiles = Directory.GetFiles(Application.persistentDataPath, "*.txt", SearchOption.AllDirectories);

      for (int i = 0; i < allFiles.Length; i++)
      {
        string s = allFiles[i];
        if (s.Contains("OnlineGameCommLog") && s.Contains(SENT_TAG))
        {
          File.Delete(s);
        }
      }
    }

    public static void AddAIException(int aPlayerID)
    {
    }

    public void AnalisisMessageSent()
    {
      if (m_FilesToSendByEmail == null)
      {
        m_FilesToSendByEmail = new List<string>();

        string[] localFiles = Directory.GetFiles(Application.persistentDataPath, "*.txt", SearchOption.AllDirectories);
        AppendFilesToList(localFiles);
      }

      if (m_FilesToSendByEmail.Count == 0)
        return;

      m_TimerTimeMessageSent += Time.deltaTime;
      if (m_TimerTimeMessageSent > m_TimerTimeMessageSentMax)
      {
        m_TimerTimeMessageSent = 0f;
        // One file per interval. Since the list is built only once, posting stops after its last
        // entry.
        if (m_FileSentIndex + 1 < m_FilesToSendByEmail.Count)
        {
          try
          {
            m_FileSentIndex += 1;
            string current = m_FilesToSendByEmail[m_FileSentIndex];

            StartCoroutine(PostFiles(current));
          }
          catch (Exception ex)
          {
            Console.WriteLine(ex.Message);
          }
        }
      }
    }

    private static void ReplaceFile(string aFileName)
    {
      string tempFileExtension = ".txt";

      // Strips every ".txt" occurrence and appends _SENT.txt, e.g. OnlineGameCommLog_u_p_g.txt
      // becomes OnlineGameCommLog_u_p_g_SENT.txt.
      string changedFilesName = aFileName.Replace(tempFileExtension, "");

      changedFilesName += SENT_TAG;
      changedFilesName += tempFileExtension;

      File.Move(aFileName, changedFilesName);
    }

    public static void ResetFilePathToDefault()
    {
      mReceiveCommunicationLog = string.Empty;
      mReceiveCommunicationLog = RECEPTION_PATH.ToString();
      // Clearing identification makes Update write a fresh header once the next file exists.
      m_IdentificationReady = false;
    }

    void Start()
    {
      // Sent copies are removed before the first Update builds the upload list.
      DeleteSentMessages();

      m_IsActivated = m_Activated;
      CreateGameObject();
    }

    private void CreateGameObject()
    {
      m_GameObjectReference = new GameObject();
      m_GameObjectReference.name = "Communication Log";
      m_GameObjectReference.transform.parent = null;
      // The empty root object survives scene loads only when logging is activated.
      if (m_Activated)
        DontDestroyOnLoad(m_GameObjectReference);
    }

    void Update()
    {
      // Two phases share one timer. Once the header is written, pending lines are flushed every 4
      // seconds; before that, the header is written 4 seconds after the file appears.
      if (IsReadyToLog())
      {
        mTimerTime += Time.deltaTime;

        if (mTimerTimeMax < mTimerTime)
        {
          if (m_RxMessageStack.Count > 0)
          {
            LogReceivedMessages();
          }

          mTimerTime = 0f;
        }
      }
      else if (System.IO.File.Exists(mReceiveCommunicationLog) && !m_IdentificationReady)
      {
        mTimerTime += Time.deltaTime;

        if (mTimerTimeMax < mTimerTime)
        {
          WriteSystemInfoAndLogVersion();

          m_IdentificationReady = true;
          mTimerTime = 0f;
        }
      }

      // Upload pacing is checked every frame while logging is activated.
      if (m_IsActivated)
      {
        AnalisisMessageSent();
      }
    }

    static bool IsReadyToLog()
    {
      return System.IO.File.Exists(mReceiveCommunicationLog) && m_IsActivated && m_IdentificationReady;
    }

    public static void LogReception(string aLog, bool isTransmission = false)
    {
      if (aLog == string.Empty)
      {
        return;
      }

      // Direction marker: ->->->-> for sent messages, <-<-<-<- for received ones.
      aLog = (isTransmission ? "->->->-> " : "<-<-<-<- ") + aLog;

      // Lines arriving before the header is written are dropped, not buffered.
      if (IsReadyToLog())
      {
        m_RxMessageStack.Add(aLog);
      }
    }

    public static void LogReceivedMessages()
    {
      if (!IsReadyToLog())
        return;

      // FileShare.ReadWrite lets other handles keep the file open while this appends.
      using (System.IO.FileStream fs = new System.IO.FileStream(mReceiveCommunicationLog, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
      {
        var writer = new StreamWriter(fs);
        while (m_RxMessageStack.Count > 0)
        {
          writer.WriteLine(m_RxMessageStack.ElementAt(0));

          m_RxMessageStack.RemoveAt(0);
        }

        writer.Flush();

        fs.Close();
      }
    }

    static void WriteSystemInfoAndLogVersion()
    {
      using (System.IO.FileStream fs = new System.IO.FileStream(mReceiveCommunicationLog, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
      {
        var writer = new StreamWriter(fs);

        // Header layout: the version wrapped in <LOG_VERSION> tags, then one line per system
        // property prefixed with '!', then a lone '$' line.
        writer.WriteLine(LOG_VERSION_TAG + CURRENT_LOG_VERSION + LOG_VERSION_TAG);
        writer.WriteLine(SYSTEM_INFO_LINE_TAG + "Operating System :: " + SystemInfo.operatingSystem);
        writer.WriteLine(SYSTEM_INFO_LINE_TAG + "Device Model :: " + SystemInfo.deviceModel);
        writer.WriteLine(SYSTEM_INFO_LINE_TAG + "Device Name :: " + SystemInfo.deviceName);
        writer.WriteLine(SYSTEM_INFO_LINE_TAG + "Device Type :: " + SystemInfo.deviceType);
        writer.WriteLine(SYSTEM_INFO_TAG);

        writer.Flush();

        fs.Close();
      }
    }

    static void ClearMessages()
    {
      m_RxMessageStack.Clear();
    }

    /// <summary>
    /// Logs the round starting.
    /// </summary>
    public static void LogRoundStarting()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("*****************************Round ");
      // Pre-increment makes the first banner after CreateFile read Round 1. Unlike LogReception,
      // this queues even before the header is written, so an early banner is written at the first
      // flush.
      sb.Append(++mRounds);
      sb.Append(" is starting*****************************");
      sb.AppendLine(string.Empty);

      m_RxMessageStack.Add(sb.ToString());
    }

    public static bool IsFileAlreadySent(string filename)
    {
      return filename.Contains(SENT_TAG);
    }

    public static IEnumerator PostFiles(string fileName, string destinationFolder = "")
    {
      Dictionary<string, string> param = new Dictionary<string, string>();
      param["Content-Type"] = "text/plain";

      StringBuilder sb = new StringBuilder();

      // The file is decoded with the default encoding unless a byte-order mark says otherwise.
      // AppendLine rewrites every line ending to Environment.NewLine before the text is re-encoded
      // as UTF-8.
      using (StreamReader sr = new StreamReader(fileName, System.Text.Encoding.Default, true))
      {
        string line;
        // Read lines from the file until the end of 
        // the file is reached.
        while ((line = sr.ReadLine()) != null)
        {
          sb.AppendLine(line);
        }
      }

      byte[] dataFile = Encoding.UTF8.GetBytes(sb.ToString());
      string destination = Path.GetFileName(fileName);
      // An optional folder gets a trailing slash and is prefixed, e.g. folder "logs" and file
      // "a.txt" give "logs/a.txt" in the X-File-Name header.
      if (!String.IsNullOrEmpty(destinationFolder))
      {
        if (!destinationFolder.EndsWith("/"))
        {
          destinationFolder += "/";
        }
        destination = destinationFolder + destination;
      }
      param["X-File-Name"] = destination;
      WWW request = new WWW(MonoSingleton<NordadexManager>.Instance.VelsavikManager.NetworkParameters.LogServerUrl, dataFile, param);
      yield return request;
      // Only a finished request with no error counts as sent. The file is then renamed, which
      // excludes it from later uploads and gets it deleted at the next Start.
      if (!String.IsNullOrEmpty(request.error) || !(request.isDone))
      {
        Debug.Log("EAsyncResult.ERROR");
      }
      else
      {
        ReplaceFile(fileName);
      }
    }
  }
}
