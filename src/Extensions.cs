using UnityEngine;
using System.Collections;
using Net.Model;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 游戏扩展类
/// </summary>
public static class Extensions
{
	#region 坦克相关的扩缩
	
	/// <summary>
	/// Maps the template's grade letter to TankPinzhi. Null templates and letters other than
	/// "A"–"D" (lowercase included) give TankPinzhi.None.
	/// </summary>
	public static TankPinzhi GetTankPinzhi(this t_player_tank_templete playerTankTemplate)
	{
		TankPinzhi tankPinzhi = TankPinzhi.None;
		
		if (playerTankTemplate != null)
		{
			switch (playerTankTemplate.tank_pinzhi)
			{
				case "A":
					tankPinzhi = TankPinzhi.A;
					break;
				case "B":
					tankPinzhi = TankPinzhi.B;
					break;
				case "C":
					tankPinzhi = TankPinzhi.C;
					break;
				case "D":
					tankPinzhi = TankPinzhi.D;
					break;
				default:
					break;
			}
		}

		return tankPinzhi;
	}

	/// <summary>
	/// Finds the base template whose id equals res_id with a linear search of the list. Returns
	/// null for a null argument and also when there is no match; only the no-match case is logged.
	/// </summary>
	public static t_tank_base_templete GetTankBaseTemplate(this t_player_tank_templete playerTankTemplate)
	{
		t_tank_base_templete templete=null;

		if (playerTankTemplate != null)
		{
			t_tank_base_templete tbt = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find((p)=>{return p.id == playerTankTemplate.res_id;});

			if (tbt != null)
			{
				templete = tbt;
			}else{
				Logger.LogError("playerTankTemplate.res_id 没找到模板数据"+playerTankTemplate.res_id);
			}
		}

		return templete;
	}

	/// <summary>
	/// Returns the empty string rather than null when the template or its base entry is missing, so
	/// callers can test with IsNullOrEmpty.
	/// </summary>
	public static string GetTankResID(this t_player_tank_templete playerTankTemplate)
	{
		string tankResID = string.Empty;
		
		if (playerTankTemplate != null)
		{
			t_tank_base_templete tbt = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find((p)=>{return p.id == playerTankTemplate.res_id;});

			if (tbt != null)
			{
				tankResID = tbt.res_id;
			}
		}

		return tankResID;
	}

	public static string GetTankNameKey(this t_player_tank_templete playerTankTemplate)
	{
		string tankNameKey = string.Empty;

		if (playerTankTemplate != null)
		{
			t_tank_base_templete tbt = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find((p)=>{return p.id == playerTankTemplate.res_id;});
			
			if (tbt != null)
			{
				tankNameKey = tbt.name;
			}
		}

		return tankNameKey;
	}

	#endregion

	#region Component扩展

	/// <summary>
	/// Depth-first search that checks the target itself first. Unlike GetComponentInChildren, it
	/// also searches inactive children, and it returns the first match in child order.
	/// </summary>
	public static T CustomGetComponentInChildren<T>(this Component target) where T : Component
	{
		T t = null;

		if (target)
		{
			t = target.GetComponent<T>();

			if (!t)
			{
				foreach (Transform trans in target.transform)
				{
					t = CustomGetComponentInChildren<T>(trans);
					if (t)
					{
						break;
					}
				}
			}
		}
		return t;
	}

	#endregion

	#region 数组扩展
	/// <summary>
	/// Array.Resize gives a new array, so the caller's array is left unchanged and only the return
	/// value holds both parts. Throws if either argument is null.
	/// </summary>
	public static T[] Combine<T>(this T[] target, T[] t)
	{
		Array.Resize(ref target, target.Length + t.Length);

		for (int i = 0; i < t.Length; i++)
		{
			target[target.Length - t.Length + i] = t[i];
		}

		return target;
	}

	/// <summary>
	/// Uses reference equality because of the class constraint, so an equal but separate instance
	/// is not found. A null array gives -1.
	/// </summary>
	public static int IndexOf<T>(this T[] target, T t) where T : class
	{
		int index = -1;

		if (target != null)
		{
			for (int i = 0; i < target.Length; i++)
			{
				if (target[i] == t)
				{
					index = i;
					break;
				}
			}
		}
		return index;
	}

	public static T Find<T>(this T[] t, Predicate<T> match)
	{
		return Array.Find(t, match);
	}
	
	public static T[] FindAll<T>(this T[] t, Predicate<T> match)
	{
		return Array.FindAll(t, match);
	}

	public static bool Exists<T>(this T[] t, Predicate<T> match)
	{
		return Array.Exists(t, match);
	}
	#endregion

	#region 其他扩展

	/// <summary>
	/// A null predicate gives 0 instead of throwing. A null source still throws.
	/// </summary>
	public static int CountEx<TSource>(this IList<TSource> source, Func<TSource, bool> keySelector)
	{
		int count = 0;

		if (keySelector != null)
		{
			for (int i = 0; i < source.Count; i++)
			{
				TSource item = source[i];
				if (keySelector(item))
				{
					count++;
				}
			}
		}

        return count;
	}

	public static int CountEx<TSource>(this TSource[] source, Func<TSource, bool> keySelector)
	{
		int count = 0;
		
		if (keySelector != null)
		{
			for (int i = 0; i < source.Length; i++)
			{
				TSource item = source[i];
				if (keySelector(item))
				{
					count++;
				}
			}
		}
		
		return count;
	}

	/// <summary>
	/// 扩展Try方法，如出异常将捕捉并记录
	/// </summary>
	/// <param name="target"></param>
	/// <param name="callMethod"></param>
	public static void Try(this object target, Action callMethod)
	{
		// Logs the exception and swallows it, so the caller goes on as if the action had
		// succeeded.
		try
		{
			callMethod.Execute();
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.GetExceptionTraceText());
		}
	}

	/// <summary>
	/// 扩展Try方法，如出异常将捕捉并记录
	/// </summary>
	/// <param name="target"></param>
	/// <param name="callMethod"></param>
	/// <param name="onException"></param>
	public static void Try(this object target, Action callMethod, Action<Exception> onException)
	{
		try
		{
			callMethod.Execute();
		}
		catch (Exception ex)
		{
			Logger.LogError(ex.GetExceptionTraceText());
			// onException runs after the log entry and may be null.
			onException.Execute(ex);
		}
	}

	/// <summary>
	/// 扩展Exception类型， 返回异常跟踪信息文本
	/// </summary>
	/// <param name="exc"></param>
	/// <returns></returns>
	public static string GetExceptionTraceText(this Exception exc)
	{
		string excInfo = string.Empty;

		if (exc != null)
		{
			excInfo = StackTraceUtility.ExtractStringFromException(exc);
		}
		
		return excInfo;
	}
	#endregion

	#region 特效扩展相关
	/// <summary>
	/// 扩展EffectController类型, 表示当特效播在最后一帧的时候将会将自身回收到对象池
	/// </summary>
	/// <param name="effect"></param>
	public static void AutoGiveBackPool(this EffectController effect)
	{
		// The handler clears itself after returning the object to the pool. Without that, a pooled
		// effect that is reused would still hold this handler.
		effect.OnDestroy = eff =>
		{
			GameSystem.Instance.ObjectPoolManager.GiveBackObj(eff.gameObject);

			eff.OnDestroy = null;
		};
	}

	public static void GiveBackPoolImmediately(this EffectController eff)
	{
		GameSystem.Instance.ObjectPoolManager.GiveBackObj(eff.gameObject);
	}
	#endregion

	#region 货币扩展(大K，M，G)
	/// <summary>
	/// 得到一个单位大小扩展字符串
	/// </summary>
	/// <param name="fileSize"></param>
	/// <returns></returns>
	public static string GetFileSizeString(this float fileSize)
	{
		string resultFileSizeString = string.Empty;

		// Each unit is 1024 of the one before it. For example, 1536 gives f1 = 1.5, shown as "1.50
		// K". Values of 1024 G or more still show in G, and negative input always shows in B.
		float f = fileSize;
		float f1 = f / 1024;
		
		float f2 = f1 / 1024;
		
		float f3 = f2 / 1024;
		
		if (f < 1024)
		{
			resultFileSizeString = string.Format("{0:N2} B", System.Math.Round(f, 2));
		}
		else if (f1 < 1024)
		{
			resultFileSizeString = string.Format("{0:N2} K", System.Math.Round(f1, 2));
		}
		else if (f2 < 1024)
		{
			resultFileSizeString = string.Format("{0:N2} M", System.Math.Round(f2, 2));
		}
		else
		{
			resultFileSizeString = string.Format("{0:N2} G", System.Math.Round(f3, 2));
		}
		
		return resultFileSizeString;
	}
	#endregion

	#region 扩展Sort方法
	public static IEnumerable<TSource> OrderByCustom<TSource>(this IEnumerable<TSource> source, params Func<TSource, TSource, int>[] keySelector)
	{
		IEnumerable<TSource> result = source;

		// With no comparers, the source sequence is returned as it is and is not copied.
		if (keySelector.Length > 0)
		{
			result = source.ToArray().OrderByCustom(keySelector);
		}

		return result;
	}

	//避免Linq引起的开销
	public static TSource[] OrderByCustom<TSource>(this TSource[] source, params Func<TSource, TSource, int>[] keySelector)
	{
			// Sorts a copy, so the input array is left unchanged. This differs from SortByCustom,
			// which sorts in place.
			TSource[] orderArr = source.ToArray();
			
			if (keySelector.Length > 0)
			{
				// Comparers are chained in order, so each later one acts as a tie-breaker for the
				// ones before it. Array.Sort is not stable, so items that compare equal under
				// every comparer may change order.
				LinkedComparer<TSource> linkedComparer = null;
				
				for (int i = 0; i < keySelector.Length; i++)
				{
					if (linkedComparer == null)
					{
						linkedComparer = new LinkedComparer<TSource>(keySelector[i]);
					}
					else
					{
						linkedComparer.Link(new LinkedComparer<TSource>(keySelector[i]));
					}
				}

				Array.Sort(orderArr, linkedComparer.GetFirstLinkedComparer());
			}

		return orderArr;
	}

	/// <summary>
	/// Sorts the given array in place and returns the same instance.
	/// </summary>
	public static TSource[] SortByCustom<TSource>(this TSource[] source, params Func<TSource, TSource, int>[] keySelector)
	{
			if (keySelector.Count() > 0)
			{
				LinkedComparer<TSource> linkedComparer = null;
				
				for (int i = 0; i < keySelector.Length; i++)
				{
					if (linkedComparer == null)
					{
						linkedComparer = new LinkedComparer<TSource>(keySelector[i]);
					}
					else
					{
						linkedComparer.Link(new LinkedComparer<TSource>(keySelector[i]));
					}
				}
				
				Array.Sort(source, linkedComparer.GetFirstLinkedComparer());
			}
		
		return source;
	}

	//List的方式
	public static List<TSource> SortByCustom<TSource>(this List<TSource> source, params Func<TSource, TSource, int>[] keySelector)
	{
		if (keySelector.Count() > 0)
		{
			LinkedComparer<TSource> linkedComparer = null;
			
			for (int i = 0; i < keySelector.Length; i++)
			{
				if (linkedComparer == null)
				{
					linkedComparer = new LinkedComparer<TSource>(keySelector[i]);
				}
				else
				{
					linkedComparer.Link(new LinkedComparer<TSource>(keySelector[i]));
				}
			}

			source.Sort(linkedComparer.GetFirstLinkedComparer());
		}
		
		return source;
	}
	#endregion

	#region 多语言扩展
	public static string Translate(this string key)
	{
		return GameSystem.Instance.ResourseManager.GetGameWordValue (key);
	}

	public static string[] Translate(this string[] key)
	{
		string[] rs = new string[key.Length];
		for (int i = 0; i < key.Length;i++) 
		{
			string keyString = key[i];

			rs[i]=keyString.Translate();
		}
		return rs;
	}
	#endregion

	#region 扩展Action<>对象执行方法
	/// <summary>
	/// 扩展Action类型  表示该方法如果存在则运行
	/// </summary>
	/// <param name="act"></param>
	public static void Execute(this Action act)
	{
		if (act != null)
		{
			act();
		}
	}
	
	public static void Execute<T>(this Action<T> act, T t1)
	{
		if (act != null)
			act(t1);
	}
	
	public static void Execute<T1, T2>(this Action<T1, T2> act, T1 t1, T2 t2)
	{
		if (act != null)
			act(t1, t2);
	}
	
	public static void Execute<T1, T2, T3>(this Action<T1, T2, T3> act, T1 t1, T2 t2, T3 t3)
	{
		if (act != null)
			act(t1, t2, t3);
	}
	
	public static void Execute<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> act, T1 t1, T2 t2, T3 t3, T4 t4)
	{
		if (act != null)
			act(t1, t2, t3, t4);
	}
	#endregion

	#region 扩展Vector2方法

	public static float GetAngleWithRight(this Vector2 target)
	{
		float angle = 0.0f;

		// Gives a clockwise angle from +x in [0, 360). For example, (0, 1) gives 270 and (0, -1)
		// gives 90.
		if (target.y > 0)
		{
			//求顺时针转换角度
			angle = 360.0f - Vector2.Angle(target, Vector2.right);
		}
		else
		{
			angle = Vector2.Angle(target, Vector2.right);
		}

		return angle;
	}
	#endregion
	
	#region 扩展UI自动排序方法

	public static void ClearChilddren(this UIGrid target)
	{
		if (target)
		{
			Transform targetTran = target.transform;
			
			while (targetTran.childCount > 0)
			{
				// DestroyImmediate is needed here: with Destroy, childCount would not drop until
				// the end of the frame and this loop would never end.
				UnityEngine.Object.DestroyImmediate(targetTran.GetChild(0).gameObject);
			}

			//释放内部ChildList对象
			target.GetChildList().Release();
		}
	}

	public static void ClearChilddren(this UITable target)
	{
		if (target)
		{
			Transform targetTran = target.transform;
			
			while (targetTran.childCount > 0)
			{
				UnityEngine.Object.DestroyImmediate(targetTran.GetChild(0).gameObject);
			}
		}
	}

	public static void BeginResetUIScrollViewPosition(this UIScrollView target)
	{
		if (target != null)
		{
			target.StartCoroutine(beginResetUIScrollViewPosition(target));
		}
	}

	private static IEnumerator beginResetUIScrollViewPosition(UIScrollView target)
	{
		// Waits two frames so that grids and tables laid out this frame have settled before the
		// scroll view measures its bounds.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		target.ResetPosition();
	}

	/// <summary>
	/// 开始UIGrid排序
	/// </summary>
	/// <param name="target"></param>
	/// <param name="onComplate"></param>
	public static void BeginReposition(this UIGrid target, Action onComplate = null)
	{
		// Reposition runs right away, so onComplate sees the new layout.
		target.repositionNow = true;
		target.Reposition();

		onComplate.Execute();
	}
	
	/// <summary>
	/// 开始UITable排序
	/// </summary>
	/// <param name="target"></param>
	public static void BeginReposition(this UITable target)
	{
		target.repositionNow = true;
		target.Reposition();
	}

	public static void BeginReposition2(this UITable target, Action onComplate = null)
	{
		GameSystem.Instance.GameBaseController.StartCoroutine(beginUIReposition(target, onComplate));
	}
	
	
	private static IEnumerator beginUIReposition(UITable target, Action onComplate = null)
	{
		// Waits until the next physics step so that children added this frame are counted by
		// Reposition.
		yield return new WaitForFixedUpdate();

		target.Reposition();

		onComplate.Execute();
	}
	
	#endregion
	
	#region 扩展Transform获取GameObject GameParamInfo达到类型相对动态编译模块化
	public static string GetGameParamStringValue(this Transform target, string paramName)
	{
		GameParamStringInfo[] gpList = target.GetComponents<GameParamStringInfo>();

		GameParamStringInfo gpi = Array.Find(gpList, (p)=>{return p.ParamName == paramName;});

			if (gpi != null)
			{
				return gpi.Param;
			}
		
		return string.Empty;
	}
	
	public static string GetGameParamStringValue(this MonoBehaviour target, string paramName)
	{
		return GetGameParamStringValue(target.transform, paramName);
	}

	public static UnityEngine.Object GetGameParam(this Transform target, string paramName)
	{
		GameParamItemInfo[] gpList = target.GetComponents<GameParamItemInfo>();
		
		GameParamItemInfo gpi = Array.Find(gpList, (p)=>{return p.ParamName == paramName;});
		
		if (gpi != null)
		{
			return gpi.Param;
		}
		
		return null;
	}
	
	public static UnityEngine.Object GetGameParam(this MonoBehaviour target, string paramName)
	{
		return GetGameParam(target.transform, paramName);
	}

	#endregion

	#region Transform扩展

	/// <summary>
	/// Searches direct children only, not grandchildren and not the target itself.
	/// </summary>
	public static T FindByType<T>(this Transform target) where T : MonoBehaviour
	{
		foreach (Transform child in target)
		{
			if (child.GetComponent<T>() != null)
			{
				return child.GetComponent<T>();
			}
		}
		return null;
	}
	#endregion

	#region 坦克方向扩展

	/// <summary>
	/// Expects an angle in [0, 360) like the one from GetAngleWithRight. Values outside that range
	/// and NaN give None. Each sector boundary belongs to the lower sector, so exactly 45 is
	/// BackAndRight.
	/// </summary>
	public static TankActionMode GetTankActionMode1(this float angle)
	{
		TankActionMode mode = TankActionMode.None;
	
		if (angle>=345 || angle<=15)
		{
			mode = TankActionMode.Mode1_RightRatate;
		}
		else if (angle>15 && angle<=45)
		{
			mode = TankActionMode.Mode1_BackAndRightRatate;
		}
		else if (angle>45 && angle<=135)
		{
			mode = TankActionMode.Mode1_Back;
		}
		else if (angle>135 && angle<=165)
		{
			mode = TankActionMode.Mode1_BackAndLeftRotate;
		}
		else if (angle>165 && angle<=195)
		{
			mode = TankActionMode.Mode1_LeftRotate;
		}
		else if (angle>195 && angle<=225)
		{
			mode = TankActionMode.Mode1_ForwardAndLeftRotate;
		}
		else if (angle>225 && angle<=315)
		{
			mode = TankActionMode.Mode1_Forward;
		}
		else if (angle>315 && angle<345)
		{
			mode = TankActionMode.Mode1_ForwardAndRightRotate;
		}
	
		return mode;
	}


	public static TankActionMode GetTankActionMode2(this float angle)
	{
		TankActionMode mode = TankActionMode.None;

		if (angle>=345 || angle<=15)
		{
			mode = TankActionMode.Mode2_Right;
		}
		else if (angle>15 && angle<=45)
		{
			mode = TankActionMode.Mode2_BackAndRight;
		}
		else if (angle>45 && angle<=135)
		{
			mode = TankActionMode.Mode2_Back;
		}
		else if (angle>135 && angle<=165)
		{
			mode = TankActionMode.Mode2_BackAndLeft;
		}
		else if (angle>165 && angle<=195)
		{
			mode = TankActionMode.Mode2_Left;
		}
		else if (angle>195 && angle<=225)
		{
			mode = TankActionMode.Mode2_ForwardAndLeft;
		}
		else if (angle>225 && angle<=315)
		{
			mode = TankActionMode.Mode2_Forward;
		}
		else if (angle>315 && angle<345)
		{
			mode = TankActionMode.Mode2_ForwardAndRight;
		}
		
		return mode;
	}
	#endregion

	#region 时间扩展


	public static DateTime MillisecondsToDateTime(this long longTime)
	{
		// Treats the epoch as local time and then adds 8 hours. The result is UTC+8 wall-clock
		// time no matter what the device time zone is.
		return new DateTime(1970, 1, 1).AddMilliseconds(longTime).AddHours(8);
	}
	
	public static DateTime SecondsToDateTime(this long seconds)
	{
		return new DateTime(1970, 1, 1).AddSeconds(seconds).AddHours(8);
	}

	public static long GetTimestamp(this DateTime time)
	{
		// The inverse of SecondsToDateTime: the input is taken as UTC+8 wall-clock time and the
		// Kind of the DateTime is ignored.
		TimeSpan span = time - new DateTime(1970, 1, 1).AddHours(8);
		return (long)span.TotalSeconds;
	}

	public static long GetTimestampMilliseconds(this DateTime time)
	{
		TimeSpan span = time - new DateTime(1970, 1, 1).AddHours(8);
		return (long)span.TotalMilliseconds;
	}
	#endregion
	
	#region UI控件扩展

	public static void AddTankUIPlaySound(this MonoBehaviour source, TankUIPlaySound.PlayTrigger trigger = TankUIPlaySound.PlayTrigger.OnClick)
	{
		if (source)
		{
			TankUIPlaySound sound = source.gameObject.GetComponent<TankUIPlaySound>();

			// Adds the component only if it is missing, so calling this again just updates
			// Trigger.
			if (!source.gameObject.GetComponent<TankUIPlaySound>())
			{
				sound = source.gameObject.AddComponent<TankUIPlaySound>();    
			}

			sound.Trigger = trigger;
		}
	}

	public static void AddTankUIPlaySound(this GameObject source, TankUIPlaySound.PlayTrigger trigger = TankUIPlaySound.PlayTrigger.OnClick)
	{
		if (source)
		{
			TankUIPlaySound sound = source.GetComponent<TankUIPlaySound>();
			
			if (!source.GetComponent<TankUIPlaySound>())
			{
				sound = source.AddComponent<TankUIPlaySound>();    
			}

			sound.Trigger = trigger;
		}
	}

	/// <summary>
	/// Walks up the parents by hand; this matches activeInHierarchy.
	/// </summary>
	public static bool IsActive(this GameObject go)
	{
		if (!go.activeSelf)
		{
			return false;
		}
		
		if (go.transform.parent == null)
		{
			return true;
		}
		
		return IsActive(go.transform.parent.gameObject);
	}
	#endregion

	#region Buff相关
	public static float GetBuffValue(this t_buff_templete buffTemplete)
	{
		float value = 0.0f;

		// Percent values are stored in units of one ten-thousandth, so 2500 gives 0.25. The sign
		// is always dropped, and unknown value types give 0.
		if (buffTemplete.value_type == (int)BuffValueType.Plain)
		{
			value = Mathf.Abs(buffTemplete.buff_value);
		}
		else if (buffTemplete.value_type == (int)BuffValueType.Percent)
		{
			value = Mathf.Abs(buffTemplete.buff_value)/10000.0f;
		}
		
		return value;
	}

	public static string GetBuffValueString(this t_buff_templete buffTemplete)
	{
		string value = string.Empty;
		
		if (buffTemplete.value_type == (int)BuffValueType.Plain)
		{
			value = Mathf.Abs(buffTemplete.buff_value).ToString();
		}
		else if (buffTemplete.value_type == (int)BuffValueType.Percent)
		{
			// The same unit shown as a percent: 2500 gives "25%".
			value = string.Format("{0}%", System.Math.Round(Mathf.Abs(buffTemplete.buff_value)/100.0f, 2));
		}
		
		return value;
	}
	#endregion

	#region Skin扩展
	public static string GetFlowLightResID(this t_skin_templete skintemplete)
	{
		string flowLightName = string.Empty;
		
		if (skintemplete.skin_type == 2)
		{
			flowLightName = string.Format("FlowLight{0}", skintemplete.skin_period.ToString());
		}

		return flowLightName;
	}
	
	public static string GetFlowLightMaskID(this t_skin_templete skintemplete)
	{
		if (skintemplete.skin_type == 2)
		{
			return "Mask1";
		}

		return string.Empty;
	}

	//得到图标名称
	public static string GetPropSpriteName(this MonoBehaviour target, string resID)
	{
		if (string.IsNullOrEmpty(resID))
		{
			return string.Empty;
		}

		// int.Parse throws on text that is not a number. The cast to byte keeps only the low 8
		// bits, so 256 is treated like 0.
		int propID = int.Parse(resID);

		string resultName = string.Empty;

		switch ((FighterPropsType)(byte)propID)
		{
		case FighterPropsType.Diamond:
			resultName = "IconDrill";
			break;
		case FighterPropsType.Coin:
			resultName = "IconGold";
			break;
		case FighterPropsType.Experience:
			resultName = "IconExp";
			break;
		case FighterPropsType.Honor:
			resultName =  "IconRongyu";
			break;
		case FighterPropsType.OilCount:
			resultName =  "IconYou";
			break;
		case FighterPropsType.Score:
			resultName =  "Icon_JunGong";
			break;
		default:
			resultName =  string.Empty;
			break;
		}

		return resultName;
	}

	//得到道具icon的id
	public static string GetItemSpriteName(this MonoBehaviour target, string resID)
	{
		if (string.IsNullOrEmpty(resID))
		{
			return string.Empty;
		}
		
		// Throws FormatException on text that is not a number. An item id that is not found gives
		// the empty string.
		int PropID = int.Parse(resID);

		t_item_templete item = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find((p)=>{return p.id == PropID;});

		if (item != null)
		{
			return item.res_id;
		}
		else
		{
			return string.Empty;
		}
	}
	#endregion
}
