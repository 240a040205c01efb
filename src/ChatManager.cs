/*
 * Keeps one Socket.IO chat connection alive across scenes and turns server events into
 * color-tagged chat lines in m_listMessage. Init names the object, keeps it across scene loads and
 * calls InitSocket, which opens the socket and registers one handler per event name. Each handler
 * parses the first JSON argument with FXJson and appends a formatted line. The notice and item
 * handlers also put the text in msg with a priority in order; Update passes that to the battle UI
 * once and clears it. Outgoing text goes out through SendChattingMessage or the static Send.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SocketIOClient;
using SocketIOClient.Messages;
using JsonFx.Json;

public class ChatManager : Singleton<ChatManager> 
{
    /// <summary>
    /// Static, so every ChatManager shares one connection; InitSocket and Release close and dispose
    /// whatever socket is already held.
    /// </summary>
    public static SocketIOClient.Client Socket = null;
    Queue<BasePacket> m_queueRecvPacket = new Queue<BasePacket>();		// 패킷 담아둠
    List<string> m_listRecvHandler = new List<string>();
    /// <summary>
    /// Priority passed with msg to OnInit: 10 for scheduled notices, 0 for item messages.
    /// </summary>
    private int order = 0;
	public List<string> m_listMessage = new List<string>();				// 채팅 메시지

    private Dictionary<string, object> dicSendData = new Dictionary<string, object>();

    /// <summary>
    /// Pending event text; Update consumes it once it is longer than two characters and UI.Battle
    /// exists, then resets it to empty.
    /// </summary>
    private string msg = string.Empty;

    /// <summary>
    /// Tying Release to OnDestroy closes the connection when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
		Release();
	}
	
	public override void Release()
	{
        base.Release();
		if(Socket != null)
		{
			Socket.Close();
			Socket.Dispose();
		}
    }

    public override void Init()
    {
        base.Init();
        thisGameObject.name = "ChatManager";
        DontDestroyOnLoad(thisGameObject);

        InitSocket();
    }

	//jsonFX 붙이고 작성
    void InitSocket()
    {
        // Closing the previous socket first keeps repeated Init calls from leaving an older
        // connection open.
        if (Socket != null)
        {
            Socket.Close();
            Socket.Dispose();
        }

        Socket = new SocketIOClient.Client(Helper.s_ChatIP);
        Socket.Opened += SocketOpened;
        Socket.Error += SocketError;
        Socket.ConnectionRetryAttempt += SocketConnetRetryAttempt;
        Socket.SocketConnectionClosed += SocketConnectionClosed;
        // The client keeps trying to reconnect up to 999 times after a drop.
        Socket.RetryConnectionAttempts = 999;
        Socket.Connect();

        //채팅방 채팅 
        Socket.On("joinchennel", (data) =>
        {
            string str = data.Json.args[0].ToString();
            Helper.Log(str);
            Dictionary<string, object> RecvData = FXJson.Read(str);
             // Nick and text are joined with no separator, and the color tag is closed by [-].
             string strChat = "[ffa500ff]"+RecvData["strNick"].ToString() + RecvData["Text"].ToString()+"[-]";
            m_listMessage.Add(strChat);
         
        });

        //모두에게 보내기
        Socket.On("broadcasting", (data) =>
        {
            string str = data.Json.args[0].ToString();
            Helper.Log(str);
            Dictionary<string, object> RecvData = FXJson.Read(str);

            string strText = RecvData["strMessage"].ToString();
            string strFilterText = strText;
            string strConvert = string.Empty; 
            List<string> listFilteerChat = Singleton<TableManager>.Instance.GetFilterString();
            // Contains tests the raw text, but Replace runs on the filtered copy, so each banned
            // word becomes asterisks of equal length; a four-letter filter word turns into "****".
            foreach (string filter in listFilteerChat)
            {
                if (strText.Contains(filter))
                {
                    for (int i = 0; i < filter.Length; i++)
                        strConvert += "*";
                    strFilterText = strFilterText.Replace(filter, strConvert);
                    strConvert = string.Empty;
                }
            }

            string strChat = "[-]"+RecvData["strNick"].ToString() + " : " + strFilterText +"[-]";
            m_listMessage.Add(strChat);
        });

        //GM 메세지 전송
        Socket.On("gmbroadcast", (data) =>
        {
            string str = data.Json.args[0].ToString();
            Helper.Log(str);
            Dictionary<string, object > RecvData = FXJson.Read(str);
            string strChat = "[00ff00ff]" + RecvData["strNick"].ToString() + "[-]" + " : " + RecvData["strMessage"].ToString()+"[/b]";
            m_listMessage.Add(strChat);
        });

        //NCV 메세지 전송
        Socket.On("ncvbroadcast", (data) =>
        {
            string str = data.Json.args[0].ToString();
            Helper.Log(str);
            order = 10;
            Dictionary<string, object> RecvData = FXJson.Read(str);
            // Built from iHour, iMin, iTime and strAct; it goes to both the chat list and msg, so
            // it also appears in the battle event display.
            msg = "[ffa500ff][b]잠시후 " + RecvData["iHour"].ToString()
                + "시 " + RecvData["iMin"].ToString() + "분 부터 " +
                RecvData["iTime"].ToString() + "동안 " + RecvData["strAct"].ToString()
                + "(이)가 있겟습니다.[/b][-]";
            m_listMessage.Add(msg);
        });

        //아이템 
        Socket.On("getitembroadcast", (data) =>
        {
            string str = data.Json.args[0].ToString();
            Helper.Log(str);
            order = 0;
            Dictionary<string, object> RecvData = FXJson.Read(str);
            string strName = RecvData["strNickname"].ToString();
            // The (int) casts unbox the parsed values, so iIndex and iGrade must arrive as Int32
            // or the cast throws.
            string strItem = Singleton<TableManager>.Instance.GetStringInfo(Singleton<TableManager>.Instance.GetItemInfo((int)RecvData["iIndex"]).iText);
            int iGrade = (int)RecvData["iGrade"];
            string grade = "[800080ff]";

            // Grades above 6 get a different color tag from lower grades.
            if(iGrade > 6)
                grade = "[000000ff]";

            // The localized template's {0}, {1} and {2} are replaced by nickname, colored grade
            // and the colored item name.
            msg = "[ffa500ff]" + Singleton<TableManager>.Instance.GetStringInfo("Message_Equipment").
                Replace("{0}", strName).Replace("{1}",grade + iGrade).Replace("{2}","[-] [008000ff]" + strItem + "[-]");

            m_listMessage.Add(msg);
        });
    }

    void Update()
    {
        if (msg.Length > 2 && UI.Battle != null)
        {
            UI.Battle.m_User_Event.OnInit(msg, order);
            msg = string.Empty;
        }

        // The alert sprite stays lit while m_listMessage has any entries and the chat popup is
        // closed.
        if (m_listMessage.Count > 0)
        {
            if (UI.BattlePopup != null && !UI.BattlePopup.IsActiveChat)
            {
                if (UI.Menu != null)
                    UI.Menu.transform.FindChild("Panel_BattleMenu/Button_Chat").FindChild("Sprite_Alert").gameObject.SetActive(true);
            }
         }
    }

	/*******************************************************/
	/* Name : SendChattingMessage
	/* Desc : 메시지 전송할때
	/*******************************************************/
	public void SendChattingMessage(string message)
    {
        // One dictionary is reused for every send, so it is cleared before the nick and message
        // are added.
        dicSendData.Clear();
        dicSendData.Add("strNick", Singleton<MyAccount>.Instance.Nickname);
        dicSendData.Add("strMessage",message);
        Socket.Emit("sending", dicSendData);
	}

    public static void Send(string PacketName, string SendData)
    {
        // The event name is "c_" plus the packet name, lowercased; "Login" is sent as "c_login".
        string strName = Helper.GetAppendString("c_{0}", PacketName);
        Socket.Emit(strName.ToLower(), SendData);
        Helper.LogFormat("Send Packet : {0} - {1}", strName.ToLower(), SendData);
    }

    /// <summary>
    /// The connection event handlers only log.
    /// </summary>
    void SocketOpened(object sender, System.EventArgs e) { Helper.Log("### Chatting Opened!! ###"); }
    void SocketError(object sender, System.EventArgs e) { Debug.LogWarningFormat("### Socket Error : {0} ###", e.ToString());}
    void SocketConnetRetryAttempt(object sender, System.EventArgs e) { Helper.Log("### Socket Connet Retry Attempt!! ###"); }
    void SocketConnectionClosed(object sender, System.EventArgs e) { Helper.Log("### Socket Connection Closed!! ###"); }
}
