/*
 * Collects static helpers used across the game. They cover world-to-UI position mapping, shadow,
 * light, layer and shader setup on loaded objects, push and shake effects for battle objects,
 * child and component lookup, combo damage totals, server-time countdowns with their text
 * formatting, and number and cost conversions. The one piece of state the helpers share is
 * fOffsetTime: setOffsetTime records it and both GetRemainTime overloads subtract it. The text
 * formatters get unit names from GetUIString, which falls back to the key itself when there is no
 * table entry.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Text;
using DBDefine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Helper : Singleton<Helper>
{
	/// <summary>
	/// The values double as array indexes in PutRemainTimeEx2, and Max is the size of those arrays.
	/// </summary>
	public enum e_TimeUnit
	{
		Second = 0,
		Minute = 1,
		Hour = 2,
		Day = 3,
		Max = 4,
	}

	/// <summary>
	/// Seconds between the time passed to setOffsetTime and the local UTC clock when it was called.
	/// </summary>
	static float fOffsetTime = 0.0f;
	public static string		s_AdmobId;
	public static string		s_ChatIP = string.Empty;

	void OnDestroy()
	{
		Release();
	}
	public override void	Release()
	{
		base.Release();

	}

	public override void	Init()
	{
		Release();
		base.Init();

		// 불변 객체로 만들기
		thisGameObject.name = "Helper";
		// Keeps the helper object alive across scene loads.
		DontDestroyOnLoad(thisGameObject);
	}

	/// <summary>
	/// Projects a world position through the main camera to viewport space, then back out through a
	/// UI camera. It uses UIManager's popup or main UI camera when that one is set and otherwise
	/// falls back to UICamera.mainCamera. It returns Vector3.zero when there is no main camera.
	/// </summary>
	public static Vector3	GetViewportToWorldPoint(Vector3 WorldPos, bool IsUIPopup=false)
	{
		if( Camera.main != null )
		{
			Vector3 AppearViewportPos = Camera.main.WorldToViewportPoint(WorldPos);
			
			Camera UICam = UICamera.mainCamera;

			if( IsUIPopup == true )
			{
				if( Singleton<UIManager>.Instance.UIPopupCamera != null )
					UICam = Singleton<UIManager>.Instance.UIPopupCamera;
			}
			else
			{
				if( Singleton<UIManager>.Instance.UIMainCamrea != null )
					UICam = Singleton<UIManager>.Instance.UIMainCamrea;
			}

			Vector3 UI3DPos = UICam.ViewportToWorldPoint(AppearViewportPos);
			return UI3DPos;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Applies to every active MeshRenderer and SkinnedMeshRenderer in the hierarchy, the root
	/// included.
	/// </summary>
	public static void		SetOffShadowSetting(GameObject Obj, bool IsShadowCasting, bool IsReceive)
	{
		MeshRenderer[] Ms = Obj.GetComponentsInChildren<MeshRenderer>();
		foreach( MeshRenderer r in Ms )
		{
			r.shadowCastingMode = (IsShadowCasting==true) ? ShadowCastingMode.On : ShadowCastingMode.Off;
			r.receiveShadows = IsReceive;
		}

		SkinnedMeshRenderer[] Ss = Obj.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer r in Ss )
		{
			r.shadowCastingMode = (IsShadowCasting==true) ? ShadowCastingMode.On : ShadowCastingMode.Off;
			r.receiveShadows = IsReceive;
		}
	}

	/// <summary>
	/// Every light in the map gets hard shadows. Directional lights reach the player, enemy and
	/// floor layers, while all other lights reach the floor only. Afterwards the map's meshes stop
	/// casting shadows but still receive them.
	/// </summary>
	public static void 		SetMapDirectionalLightCullingMask(GameObject Map)
	{
		Light[] Ls = Map.GetComponentsInChildren<Light>();
		foreach( Light l in Ls )
		{
			l.shadows = LightShadows.Hard;

			if( l.type == LightType.Directional )
			{
				// Each layer number becomes one bit; for example, layers 8, 9 and 10 would give
				// 256|512|1024 = 1792.
				l.cullingMask = (1<<Singleton<GameManager>.Instance.LAYER_PLAYER) | (1<<Singleton<GameManager>.Instance.LAYER_ENEMY) | (1<<Singleton<GameManager>.Instance.LAYER_FLOOR);
			}
			else
			{
				l.cullingMask = (1<<Singleton<GameManager>.Instance.LAYER_FLOOR);
			}
		}
		SetOffShadowSetting(Map, false, true);
	}

	// assetbundle의 document에 보면, shader는 항상 mainscene이나 프로그램states에 담아놔야 한다고 하였으므로, 각 씬에서 딸려 온 shader를 reset.
	public static void SetShaderReset(GameObject LoadObj)
	{
		// Runs only when assets come from asset bundles.
		if( GameManager.IsAssetBundle == false )
			return;

		Transform[] Child = LoadObj.GetComponentsInChildren<Transform>();

		foreach( Transform LoadTransform in Child )
		{
			Renderer[] Rs = LoadTransform.GetComponentsInChildren<Renderer>(true); // true 비활성화도 모두 뽑음
			foreach( Renderer r in Rs )
			{
				if( r.materials != null )
				{
					foreach( Material m in r.materials )
					{
						// Replaces each material's shader with the one of the same name found by
						// Shader.Find. Renderer.materials hands back per-renderer material copies,
						// so only this object's renderers change.
						m.shader = Shader.Find(m.shader.name);
					}
				}
			}
			// SkinnedMeshRenderer is also a Renderer, so these materials were already handled by
			// the loop above and get the same name lookup again.
			SkinnedMeshRenderer[] SRs = LoadTransform.GetComponentsInChildren<SkinnedMeshRenderer>(true); // true 비활성화도 모두 뽑음
			foreach( SkinnedMeshRenderer r in SRs )
			{
				if( r.materials != null )
				{
					foreach( Material m in r.materials )
					{
						m.shader = Shader.Find(m.shader.name);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the layer on the object and its direct children only, because enumerating a Transform
	/// walks just its immediate children; grandchildren keep their layer.
	/// </summary>
	public static void	SetObjectLayer(GameObject Obj, int Layer)
	{
		Obj.layer = Layer;
		// GetComponentInChildren checks the object itself first, so this is the object's own
		// transform.
		Transform Child = Obj.GetComponentInChildren<Transform>();
		foreach( Transform LoadTransform in Child )
		{
			LoadTransform.gameObject.layer = Layer;
		}
	}

	public static string GetAppendString(string format, params object[] args)
	{
		StringBuilder sb = new StringBuilder();
		// Fills the placeholders the same way string.Format does, and throws FormatException if a
		// placeholder index exceeds the arguments.
		sb.AppendFormat(format, args);
		return sb.ToString();
	}

	/// <summary>
	/// Turns Origin toward Target but keeps only the yaw, so the object never tilts up or down.
	/// </summary>
	public static void	LookAtY(Transform Origin, Transform Target)
	{
		Origin.transform.LookAt(Target);
		Vector3 euler = Origin.transform.rotation.eulerAngles;
		Origin.transform.rotation = Quaternion.Euler(0, euler.y, 0);
	}

	public static float		GetTargetLen(Transform Origin, Transform Target)
	{
		return Vector3.Distance(Origin.position , Target.position);
	}

	/// <summary>
	/// Returns the gap along x between the two bodies' edges, and false when there is no origin or
	/// target. For example, centers at x=0 and x=5 with radii 1 and 1.5 give 2.5. The result goes
	/// negative when the bodies overlap.
	/// </summary>
	public static bool	GetTargetLenExceptRadius(BattleObject Origin, out float Dist)
	{
		Dist = 0.0f;

		if( Origin == null || Origin.TargetObject == null )
			return false;
		
		Dist = Mathf.Abs(Origin.transform.position.x - Origin.TargetObject.transform.position.x);
		Dist = Dist - (Origin.thisRadius + Origin.TargetObject.thisRadius);

		return true;
	}

	public static void	RandomShakeObject(GameObject Obj, e_MovePowerType PowerType, float fTime)
	{
		// Low, None and any other unlisted type keep 0.1; Middle gives 0.3 and High gives 0.5.
		float fPower = 0.1f;

		switch( PowerType )
		{
		case e_MovePowerType.Middle:	fPower = 0.3f;	break;
		case e_MovePowerType.High:		fPower = 0.5f;	break;
		}

		RandomShakeObject(Obj, fPower, fTime);
	}

	/// <summary>
	/// Pushes the object along x, away from the direction it faces. None uses SpecialValue when it
	/// is non-zero and 100 otherwise; Low, Middle and High give 150, 200 and 300. For example, an
	/// object facing +x hit with High gets a force of (-300, 0, 0).
	/// </summary>
	public static void	DamagePushObject(BattleObject BtObj, e_MovePowerType Type=e_MovePowerType.None, int SpecialValue=0)
	{
		int iPower = 100;

		switch( Type )
		{
		case e_MovePowerType.None:
			{
				if( SpecialValue != 0 )
				{
					iPower = SpecialValue;
				}
			}
			break;
		case e_MovePowerType.Low :
			iPower = 150;
			break;
		case e_MovePowerType.Middle:
			iPower = 200;
			break;
		case e_MovePowerType.High:
			iPower = 300;
			break;
		}

		if( BtObj.transform.forward.x > 0.0f )
			BtObj.thisRigidBody.AddForce(new Vector3(-iPower, 0, 0), ForceMode.Force);
		else
			BtObj.thisRigidBody.AddForce(new Vector3(iPower, 0, 0), ForceMode.Force);
	}
	
	public static void	RandomShakeObject(GameObject Obj, float fPower, float fTime)
	{
		// Each axis gets a random amount in [-fPower, fPower], which iTween uses as the shake
		// magnitude over fTime seconds.
		Vector3 RandomVector = new Vector3(UnityEngine.Random.Range(-fPower, fPower), UnityEngine.Random.Range(-fPower, fPower), UnityEngine.Random.Range(-fPower, fPower));
		iTween.ShakePosition(Obj, RandomVector, fTime);
	}

	public static void	RandomShakeObject(GameObject Obj, float fPowerX, float fPowerY, float fPowerZ, float fTime)
	{
		Vector3 RandomVector = new Vector3(UnityEngine.Random.Range(-fPowerX, fPowerX), UnityEngine.Random.Range(-fPowerY, fPowerY), UnityEngine.Random.Range(-fPowerZ, fPowerZ));
		iTween.ShakePosition(Obj, RandomVector, fTime);
	}

	public static Transform	FindChild(Transform target, string findName)
	{
		Transform targetObject = target.FindChild(findName);

		// The Equals(null) check also catches Unity objects that are destroyed but not yet null.
		// On a miss, it logs the parent and child names and still returns the null.
		if(null == targetObject || targetObject.Equals(null))
		{
			Debug.LogErrorFormat("{0} 내부 자식 찾기 실패 {1} ", target.gameObject.name, findName);
		}

		return targetObject;
	}

	/// <summary>
	/// Searches the whole active hierarchy, the root included, and returns the first transform
	/// whose name matches exactly, or null; it logs nothing.
	/// </summary>
	public static Transform FindChildren(Transform Target, string findName)
	{		
		Transform[] Chs = Target.GetComponentsInChildren<Transform>();

		if(Chs != null)
		{
			foreach( Transform obj in Chs )
			{
				if( obj.name == findName )
				{
					return obj;
				}
			}
		}

		return null;
	}

	public static T GetComponent<T>(Transform target)
	{
		T component = target.GetComponent<T>();
		// Logs a miss but still returns the null or default result to the caller.
		if( component == null || component.Equals(null))
		{
			Debug.LogErrorFormat("{0} 내부 컴포넌트 찾기 실패", target.gameObject.name);
		}		
		return component;
	}

	public static T	GetFindChildComponent<T>(Transform target, string findName)
	{
		Transform find = FindChild(target, findName);
		return GetComponent<T>(find);
	}

	public static T	GetFindChildrenComponent<T>(Transform target, string findName)
	{
		Transform find = FindChildren(target, findName);
		// When no child matches, it returns default(T) without the logged error that
		// GetFindChildComponent produces.
		return (find != null) ? GetComponent<T>(find) : default(T);
	}

	/// <summary>
	/// Adds a component of the original's runtime type and copies its public fields by reflection;
	/// properties and non-public fields are not copied. Static public fields are also written,
	/// which has no effect on the copy.
	/// </summary>
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component
	{        
		System.Type type = original.GetType();        
		Component copy = destination.AddComponent(type);        
		System.Reflection.FieldInfo[] fields = type.GetFields();       
		foreach (System.Reflection.FieldInfo field in fields)        
		{            
			field.SetValue(copy, field.GetValue(original));        
		}        
		return copy as T;
	}

	/// <summary>
	/// nDPC is the sum of every positive attack value across the combo's five action slots, with
	/// three units per action; slots whose index is 0 are skipped. nDPH is the integer average of
	/// those values. For example, values 10, 20 and 30 give nDPC 60 and nDPH 20. Both outputs stay
	/// 0 for index 0 or an unknown combo.
	/// </summary>
	public static void		CalculateDPCnDPH(int iComboIndex, out int nDPC, out int nDPH)
	{
		nDPC = 0;
		nDPH = 0;

		int Count = 0;

		if( iComboIndex == 0 ) return;

		DBDefine.ComboBoxInfo Combo = Singleton<TableManager>.Instance.GetComboBoxInfo(iComboIndex);
		if( Combo == null ) return;

		for( int i=0 ; i<5 ; ++i )
		{
			if( Combo.ActionIndex[i] == 0 ) continue;

			DBDefine.ActionInfo ActionInfo = Singleton<TableManager>.Instance.GetActionInfo(Combo.ActionIndex[i]);

			for( int j=0 ; j<3 ; ++j )
			{
				if( ActionInfo.ActionUnit[j].iAttackValue > 0 )
				{
					nDPC += ActionInfo.ActionUnit[j].iAttackValue;
					Count++;
				}
			}
		}

		if( Count > 0 )
		{
			nDPH = nDPC / Count;
		}
	}

    public static void GetRemainTime(long l_Time, out float fRemainTime) 
	{
		// l_Time is milliseconds since the Unix epoch, converted here to DateTime ticks of 100 ns.
		long t = new System.DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(System.Convert.ToDouble(l_Time)).Ticks;
		
		System.DateTime dateTime = System.DateTime.Now.ToUniversalTime();
		long deltaticks = (dateTime.Ticks - t);
		// A time already in the past gives 0 remaining. Otherwise the result is ticks over
		// 10,000,000 in seconds, minus the server offset; for example, 90,000 ms ahead gives 90 s.
		if(deltaticks > 0)
		{
			fRemainTime = 0.0f;
		}
		else
		{
			deltaticks = (t - dateTime.Ticks);
			fRemainTime = (float)deltaticks / 10000000.0f - fOffsetTime;
		}
	}

    /// <summary>
    /// Same calculation as the out overload but without the clamp, so a past time gives a negative
    /// result.
    /// </summary>
    public static float GetRemainTime(long l_Time) 
	{
		long t = new System.DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(System.Convert.ToDouble(l_Time)).Ticks;

		long deltaticks = (t - DateTime.UtcNow.Ticks);
		float fRemainTime = (float)deltaticks / 10000000.0f - fOffsetTime;
		return fRemainTime;
	}

	public static string	GetUIString(string strKey)
	{
		string outputString = Singleton<TableManager>.Instance.GetStringInfo(strKey);

		// A missing or empty table entry shows the key itself.
		if( outputString == null || outputString == string.Empty )
		{
			outputString = strKey;
		}

		return outputString;
	}

	/// <summary>
	/// Formats whole minutes as hours:minutes, or as 00:MM when under an hour. For example, 130
	/// gives "2:10" and 7 gives "00:07". In the hour branch the minutes are not zero-padded.
	/// </summary>
	public static void	PutRemainTime(int TimeMinute, out string OutputText)
	{
		int H = TimeMinute / 60;

		if( H > 0 )
		{
			OutputText = Helper.GetAppendString("{0}:{1}", H, (TimeMinute % 60));
		}
		else
		{
			OutputText = Helper.GetAppendString("00:{0}", TimeMinute.ToString("D2"));
		}
	}

	public static void	LogFormat(params object[] argc)
	{
	}

	public static void Log(params object[] argc)
	{
	}

	public static void	PutRemainTime(float TimeSecond, out string OutputText)
	{
		// Convert.ToInt32 rounds to the nearest integer, ties to even, before dividing; for
		// example, 179.6 s becomes 180, then 3 minutes, then "00:03".
		PutRemainTime(Convert.ToInt32(TimeSecond) / 60, out OutputText);
	}

	/// <summary>
	/// Records how far the given time is ahead of the local UTC clock, in seconds. For example, if
	/// it is 2 s ahead, later GetRemainTime results are 2 s smaller.
	/// </summary>
	public static void setOffsetTime(long tick)
	{
		long t = new System.DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(System.Convert.ToDouble(tick)).Ticks;
		long deltaticks = (t - DateTime.UtcNow.Ticks);
		fOffsetTime = (float)deltaticks / 10000000.0f;
	}

	/// <summary>
	/// Prints every unit from the largest non-zero one down to seconds, separated by spaces, using
	/// localized unit names. For example, 90061 s becomes 1 day, 1 hour, 1 minute and 1 second.
	/// Under a minute it prints only the floored seconds.
	/// </summary>
	public static void	PutRemainTimeEx(float TimeSecond, out string OutputText)
	{
		bool IsMinut = false;
		bool IsHour = false;
		bool IsDay = false;

		int Sec=0;

		int L = (int)TimeSecond / 60;

		if( L > 0 )
		{
			Sec = (int)TimeSecond % 60;

			IsMinut = true;

			int H = L / 60;

			if( H > 0 )
			{
				L = L % 60;
				IsHour = true;

				int DD = H / 24;
				if( DD > 0 )
				{
					H = H % 24;
					IsDay = true;

					OutputText = GetAppendString("{0}{1} {2}{3} {4}{5} {6}{7}", DD, GetUIString("Day"), H, GetUIString("Hour"), L, GetUIString("Minute"), Sec, GetUIString("Second"));
				}
				else
				{
					OutputText = GetAppendString("{0}{1} {2}{3} {4}{5}", H, GetUIString("Hour"), L, GetUIString("Minute"), Sec, GetUIString("Second"));
				}
			}
			else
			{
				OutputText = GetAppendString("{0}{1} {2}{3}", L, GetUIString("Minute"), Sec, GetUIString("Second"));
			}
		}
		else
		{
			Sec = Mathf.FloorToInt(TimeSecond);
			OutputText = GetAppendString("{0}{1}", Sec, GetUIString("Second"));
		}
	}

	public static void	PutRemainTimeEx2(float TimeSecond, out string OutputText, e_TimeUnit MaxUnit=e_TimeUnit.Day, e_TimeUnit MinUnit=e_TimeUnit.Second)
	{
		OutputText = string.Empty;

		// BellowRange is the number of units from MaxUnit down to MinUnit; when MaxUnit is below
		// MinUnit the output stays empty.
		int BellowRange = (int)MaxUnit - (int)MinUnit + 1;
		if( (int)MaxUnit - (int)MinUnit < 0 )
			return;

		int[] RemainTime = new int[(int)e_TimeUnit.Max];
		string[] BellowStr = new string[(int)e_TimeUnit.Max];

		// Breaks the seconds into day, hour, minute and second. A unit is reduced modulo the next
		// one only when that larger unit is non-zero.
		RemainTime[(int)e_TimeUnit.Minute] = (int)TimeSecond / 60;
		if( RemainTime[(int)e_TimeUnit.Minute] > 0 )
		{
			RemainTime[(int)e_TimeUnit.Second] = (int)TimeSecond % 60;
			
			RemainTime[(int)e_TimeUnit.Hour] = RemainTime[(int)e_TimeUnit.Minute] / 60;
			if( RemainTime[(int)e_TimeUnit.Hour] > 0 )
			{
				RemainTime[(int)e_TimeUnit.Minute] = RemainTime[(int)e_TimeUnit.Minute] % 60;

				RemainTime[(int)e_TimeUnit.Day] = RemainTime[(int)e_TimeUnit.Hour] / 24;
				if( RemainTime[(int)e_TimeUnit.Day] > 0 )
				{
					RemainTime[(int)e_TimeUnit.Hour] = RemainTime[(int)e_TimeUnit.Hour] % 24;
				}
			}
		}
		else
		{
			RemainTime[(int)e_TimeUnit.Second] = (int)TimeSecond;
		}

		if( (int)MinUnit == (int)e_TimeUnit.Second )
		{
			BellowStr[(int)e_TimeUnit.Second] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Second], GetUIString("Second"));
		}
		if( (int)MinUnit <= (int)e_TimeUnit.Minute )
		{
			BellowStr[(int)e_TimeUnit.Minute] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Minute], GetUIString("Minute"));
		}
		if( (int)MinUnit <= (int)e_TimeUnit.Hour )
		{
			BellowStr[(int)e_TimeUnit.Hour] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Hour], GetUIString("Hour"));
		}
		if( (int)MinUnit <= (int)e_TimeUnit.Day )
		{
			BellowStr[(int)e_TimeUnit.Day] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Day], GetUIString("Day"));
		}

		StringBuilder FullSb = new StringBuilder();

		int Offset = (int)MaxUnit;
		// Appends units from MaxUnit downward with no separator and adds one space after the last.
		// For example, Hour to Minute with 3725 s gives "1" Hour "2" Minute followed by a space.
		for( int i=0 ; i<BellowRange ; ++i )
		{
			FullSb.Append(BellowStr[Offset]);
			Offset--;
			if( i == BellowRange-1 )
			{
				FullSb.Append(" ");
			}
		}
		OutputText = FullSb.ToString();
	}

	/// <summary>
	/// Shows at most two units, starting at the largest non-zero one and skipping zero units below
	/// it; each unit is followed by a space. For example, 3605 s gives 1 hour and 5 seconds. Under
	/// a minute the seconds always print, so 0 gives "0" Second.
	/// </summary>
	public static void	PutRemainTimeEx2(float TimeSecond, out string OutputText)
	{
		OutputText = string.Empty;

		e_TimeUnit RangeType = e_TimeUnit.Second;

		int[] RemainTime = new int[(int)e_TimeUnit.Max];
		string[] BellowStr = new string[(int)e_TimeUnit.Max];

		RemainTime[(int)e_TimeUnit.Minute] = (int)TimeSecond / 60;
		if( RemainTime[(int)e_TimeUnit.Minute] > 0 )
		{
			RemainTime[(int)e_TimeUnit.Second] = (int)TimeSecond % 60;

			RemainTime[(int)e_TimeUnit.Hour] = RemainTime[(int)e_TimeUnit.Minute] / 60;
			RangeType = e_TimeUnit.Minute;

			if( RemainTime[(int)e_TimeUnit.Hour] > 0 )
			{
				RemainTime[(int)e_TimeUnit.Minute] = RemainTime[(int)e_TimeUnit.Minute] % 60;

				RemainTime[(int)e_TimeUnit.Day] = RemainTime[(int)e_TimeUnit.Hour] / 24;
				RangeType = e_TimeUnit.Hour;

				if( RemainTime[(int)e_TimeUnit.Day] > 0 )
				{
					RemainTime[(int)e_TimeUnit.Hour] = RemainTime[(int)e_TimeUnit.Hour] % 24;
					RangeType = e_TimeUnit.Day;
				}
			}
		}
		else
		{
			RemainTime[(int)e_TimeUnit.Second] = (int)TimeSecond;
		}

		BellowStr[(int)e_TimeUnit.Day] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Day], GetUIString("Day"));
		BellowStr[(int)e_TimeUnit.Hour] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Hour], GetUIString("Hour"));
		BellowStr[(int)e_TimeUnit.Minute] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Minute], GetUIString("Minute"));
		BellowStr[(int)e_TimeUnit.Second] = GetAppendString("{0}{1}", RemainTime[(int)e_TimeUnit.Second], GetUIString("Second"));

		StringBuilder FullSb = new StringBuilder();

		int Start = (int)RangeType;

		for(int i = 0, k = Start ; k >= 0 && i < 2 ; k-- )
		{
			// Start is 0 only for sub-minute values; there a zero is still printed so that the
			// text is never empty.
			if( RemainTime[k] == 0 && Start != 0)
			{
				continue;
			}

			FullSb.Append(BellowStr[k]);
			if( i < 2 )
			{
				FullSb.Append(" ");
			}
			i++;
		}
		OutputText = FullSb.ToString();
	}

	public static int	ConvertFloorFromStage(int Stage)
	{
		// Stages are grouped in fives: stage 7 is floor 2, and stage 5 is floor 1.
		return ((Stage-1) / 5) + 1;
	}

	public static int	ConvertZoneFromStage(int Stage)
	{
		// Zone is the position inside the group of five: stage 7 is zone 2, and stage 5 is zone 5.
		return ((Stage-1) % 5) + 1;
	}

	/// <summary>
	/// Truncates to the largest whole unit among B, M and K. For example, 1,500,000 gives "1M" and
	/// 999 gives "999". Zero or negative values print unchanged.
	/// </summary>
	public static string		ConvertBigInt(long Int)
	{
		string OutputString = string.Empty;

		long Output = Int / 1000000000;
		if( Output > 0 )
		{
			OutputString = string.Format("{0}B", Output);
		}
		else
		{
			Output = Int / 1000000;
			if( Output > 0 )
			{
				OutputString = string.Format("{0}M", Output);
			}
			else
			{
				Output = Int / 1000;
				if( Output > 0 )
				{
					OutputString = string.Format("{0}K", Output);
				}
				else
				{
					OutputString = string.Format("{0}", Int);
				}
			}
		}

		return OutputString;
	}

	public static int	GetCompleteCost(float fRemainTime)
	{
		int Cash = 0;

		// Only whole minutes count, so 59 s counts as 0 minutes.
		float fMinute = Mathf.Floor(fRemainTime / 60.0f);

		// Under a minute costs 1 and under 15 minutes costs one per minute. From 15 minutes up the
		// cost is floor(minutes^0.75 + 7); for example, 16 minutes gives 8 + 7 = 15.
		if( fMinute < 1.0f )
		{
			return 1;
		}
		else if( fMinute < 15.0f )
		{
			Cash = Mathf.FloorToInt(fMinute);
		}
		else
		{
			Cash = Mathf.FloorToInt(Mathf.Pow(fMinute, 0.75f)+7);
		}
		return Cash;
	}
}
