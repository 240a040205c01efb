/*
 * Base class for the request/response packets sent to the game server. A subclass constructor sets
 * PacketName, eProtocol and IsDelayPacket. Its GetSendData override calls the base, which clears
 * dicSendData, then adds fields and serializes them with FXJson into m_SendData, and Send ships
 * that string under PacketName. When the reply arrives, dicRecvData is set from outside and
 * Receive is called. The base checks i_Result and routes errors to a UI message by error group,
 * and the typed getters let subclasses read fields with fixed fallbacks.
 */
using UnityEngine;


using System.Collections.Generic;



public class BasePacket
{
	/// <summary>
	/// Reused across sends. Subclasses fill it with Dictionary.Add, so the Clear in the base
	/// GetSendData must run first; without it, a second Send of the same instance would throw on a
	/// duplicate key.
	/// </summary>
	protected Dictionary<string, object> dicSendData = new Dictionary<string, object>();	


	protected string m_SendData = string.Empty;





	/// <summary>
	/// Starts at Max, so a Receive with no response dictionary reaches ErrorProcess with Max and
	/// falls into its default branch.
	/// </summary>
	protected NetworkDefine.e_ServerErrorId	m_ErrorId = NetworkDefine.e_ServerErrorId.Max;












	public NetworkDefine.e_ProtocolID	eProtocol			{ get; protected set; }	
	public string						PacketName			{ get; protected set; }
	public float						PacketSendTime		{ get; private set; }		
	

	public bool							IsDelayPacket		{ get; protected set; }
	public Dictionary<string, object>	dicRecvData			{ get; set; }

	/// <summary>
	/// Copies the identity and the already-serialized payload, but not dicRecvData, m_ErrorId,
	/// PacketSendTime or dicSendData.
	/// </summary>
	public void Copy(BasePacket Ori)
	{
		eProtocol			= Ori.eProtocol;		
		PacketName			= Ori.PacketName;		
		IsDelayPacket		= Ori.IsDelayPacket;
		m_SendData			= Ori.m_SendData;
	}
	

	public void Send()
	{
		GetSendData();

		NetworkManager.Send(PacketName, m_SendData);		
		
		PacketSendTime	= Time.time;
	}

	protected virtual void GetSendData()
	{
		if (PacketName == string.Empty)
		{
			Debug.LogError("PacketName Null!!");
			return;
		}		

		dicSendData.Clear();

		// Hands this packet to the NetworkManager singleton before any subclass field is added,
		// which is why overrides call the base first.
		Singleton<NetworkManager>.Instance.Receive(this);
	}
	
	public virtual bool Receive()
	{	
		if( dicRecvData != null )
		{
			// The response must contain i_Result, because the dictionary indexer throws
			// KeyNotFoundException when it is absent. Convert.ToInt32 takes either a boxed number
			// or a numeric string.
			m_ErrorId = (NetworkDefine.e_ServerErrorId)System.Convert.ToInt32(dicRecvData["i_Result"]);

			if(m_ErrorId == NetworkDefine.e_ServerErrorId.Succeed)
				return true;
		}
				
		ErrorProcess();
		return false;	
	}

	void ErrorProcess()
	{
		// Error text comes from the string table, keyed by the numeric error id. Nickname and
		// coupon errors go to their panels only when those panels exist. Currency and reinforce
		// errors go to the message bar, and any other id, Max included, goes to a dialog.
		switch(m_ErrorId)
		{
		case NetworkDefine.e_ServerErrorId.NickName_Over_Text_Count:
		case NetworkDefine.e_ServerErrorId.NickName_Already_Name:
		case NetworkDefine.e_ServerErrorId.NickName_Text_NotEnough:
		case NetworkDefine.e_ServerErrorId.NickName_Wrong_Text:
		
				if (UI.Panel_NickName != null)
				{
					string	strNickError = Singleton<TableManager>.Instance.GetStringInfo((int)m_ErrorId);
					UI.Panel_NickName.SetErrorMessage(strNickError);
				}
				break;

		case NetworkDefine.e_ServerErrorId.Coupon_NotFindCode:
		case NetworkDefine.e_ServerErrorId.Coupon_Already_Use:
		case NetworkDefine.e_ServerErrorId.Coupon_OldVer:
			if(UI.Coupon != null)
				UI.Coupon.SetErrorMsg(Singleton<TableManager>.Instance.GetStringInfo((int)m_ErrorId));
			break;

		case NetworkDefine.e_ServerErrorId.NotEnoughCash:
		case NetworkDefine.e_ServerErrorId.NotEnoughPowder:
		case NetworkDefine.e_ServerErrorId.NotEnoughEssence:
		case NetworkDefine.e_ServerErrorId.AlreadyReinforce:
	
			string	strMsg	= Singleton<TableManager>.Instance.GetStringInfo((int)m_ErrorId);
			UI.MsgBar.ShowMessage(strMsg);

			break;			

		default	:			

			string	strError	= Singleton<TableManager>.Instance.GetStringInfo((int)m_ErrorId);
					UI.Panel_Dialog.SetInfo(string.Empty, strError, true);
				break;
		}
	}



	protected object GetData(string Key, Dictionary<string, object> dicFind = null)
	{
		if( dicFind == null)
			dicFind = dicRecvData;
		
		return FXJson.GetValue(dicFind, Key);
	}

	protected bool FindKey(string Key, Dictionary<string, object> dicFind = null)
	{	
		if(dicFind == null)
			dicFind	= dicRecvData;
		
		return FXJson.FindKey(dicFind, Key);
	}

	/// <summary>
	/// Absent values map to fixed fallbacks: an empty string here, false for bool, -1 for int, long
	/// and float, 0 for ulong, and null for lists and sub-dictionaries. For example, GetLongData on
	/// a missing key yields -1. A null dicFind means the top-level response.
	/// </summary>
	protected string GetStringData(string Key, Dictionary<string, object> dicFind = null)
	{	
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? _data.ToString() : string.Empty;
	}

	protected bool GetBoolData(string Key, Dictionary<string, object> dicFind = null)
	{	
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? System.Convert.ToBoolean(_data) : false;
	}

	protected int GetIntData(string Key, Dictionary<string, object> dicFind = null)
	{	
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? System.Convert.ToInt32(_data) : -1;
	}

	protected long GetLongData(string Key, Dictionary<string, object> dicFind = null)
	{
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? System.Convert.ToInt64(_data) : -1;
	}
	
	protected ulong GetULongData(string Key, Dictionary<string, object> dicFind = null)
	{
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? System.Convert.ToUInt64(_data) : 0;
	}
	
	protected float GetFloatData(string Key, Dictionary<string, object> dicFind = null)
	{
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? System.Convert.ToSingle(_data) : -1;
	}

	protected object[] GetListData(string Key, Dictionary<string, object> dicFind = null)
	{	
		object	_data	= GetData(Key, dicFind);
		
		return (_data != null) ? _data as object[] : null;
	}

	protected Dictionary<string, object> GetSubDictory(string Key, Dictionary<string, object> dicFind = null)
	{
		object	_data	= GetData(Key, dicFind);
		
		// A present value that is not a Dictionary<string, object> makes this cast throw
		// InvalidCastException.
		return (_data != null) ? (Dictionary<string, object>)_data : null;
	}



}
