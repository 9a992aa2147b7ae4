/*
 * Maps the Animator's layer-0 state or transition to an animation type, and runs per-type queues
 * of callbacks, each paired by position with an optional parameter queue. RegistMidAction stores a
 * queue and makes its type the playing one. Each PlayMidAction call then runs and removes the
 * front callback with the front parameter, and resets the playing type to None once the queue is
 * empty. CanCharacterMoveWhileAnimationPlaying combines the Animator's current type with the head
 * of the UseItem parameter queue to decide whether movement is allowed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 管理角色动画中断的脚本
/// </summary>
public class HLCharAnimator : MonoBehaviour {

	/// <summary>
	/// 角色动画类型
	/// </summary>
	public enum HLCharAnimationType
	{
		/// <summary>
		/// None is what GetPlayingAnimationType returns when no listed name matches, and
		/// RegistMidAction rejects it as a queue type.
		/// </summary>
		None = 0,
		Idle = 1,
		Walk = 2,
		Run = 3,
		UseItem = 4,
		Attack = 5,
		Hurt = 6,
		Death = 7
	}

	/// <summary>
	/// 播放中动画的类型, 以此为依据确定执行动画播放中断函数还是动画播放结束函数
	/// </summary>
	private HLCharAnimationType _PlayingType;

	/// <summary>
	/// 角色入口
	/// </summary>
	public HLCreature character;

	/// <summary>
	/// 播放中断动画中的函数, key为动画类型, value是list, 调用一次即从list中删除一个
	/// 当list为空, 说明动画中所有执行函数都已经调用
	/// </summary>
	private Dictionary<HLCharAnimationType, List<Action<object>>> _MidActionDict;

	/// <summary>
	/// 中断动画函数参数的键值对, key为动画类型, value是list, 调用一次即从list中删除一个
	/// 当list为空, 说明动画中所有执行函数都已经调用
	/// </summary>
	private Dictionary<HLCharAnimationType, List<object>> _ParameterDict;

	/// <summary>
	/// Prefab cloned by AutoDestruct at this object's position and handed to the scene controller's
	/// ground-effect layer.
	/// </summary>
	public GameObject bombParticle;

	/// <summary>
	/// 动画播放结束时的回调
	/// </summary>
	public void AnimationPlayFinished()
	{
	}

	/// <summary>
	/// 角色当前的动画能干扰到移动功能吗
	/// 为了保证某些动画播放完整性, 可能当前状态下禁止移动操作
	/// </summary>
	/// <returns></returns>
	public bool CanCharacterMoveWhileAnimationPlaying()
	{
		// 播放中的动画类型
		HLCharAnimationType playingType = GetPlayingAnimationType();

		// For UseItem the config for the item at the head of the parameter queue decides, which is
		// the parameter of the next callback PlayMidAction will run. For example, after
		// registering two callbacks with parameters A and B and one PlayMidAction, B decides. That
		// head must be a boxed HLItemID for the cast to succeed.
		if (playingType == HLCharAnimationType.UseItem)
		{
			// 当前播放动画为使用道具
			if (_MidActionDict.ContainsKey(playingType) && _ParameterDict.ContainsKey(playingType))
			{
				// 已经进行注册
				List<object> parameterList = _ParameterDict[playingType];

				// A used-up parameter list stays in the dictionary after its callbacks run, so
				// this branch allows movement once they have all been consumed.
				if (parameterList == null || parameterList.Count == 0)
				{
					// 已经没有参数值了
					// 那么默认是可以移动的
					return true;
				}
				else
				{
					// 还存在参数值
					// 检查此参数对应的ItemID在使用过程中是否可以移动
					if (HLSingleton<HLConfig>.Instance.CanPlayerMoveWhileUsingItem((HLItemController.HLItemID)parameterList[0]))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				// 此动画类型未经过注册, 为了容错默认角色当前可以移动
				return true;
			}
		}
		else if (playingType == HLCharAnimationType.Attack)
		{
			// 当前播放动画为攻击, 可以移动
			return true;
		}
		else
		{
			// 其他所有情况下, 都禁止移动
			return false;
		}
	}

	/// <summary>
	/// 检测当前播放的动画类型
	/// </summary>
	/// <returns></returns>
	public HLCharAnimationType GetPlayingAnimationType()
	{
		// The Animator must sit on this same GameObject. While layer 0 is mid-transition only the
		// transition's name is tested, and if it matches none of the listed names the result is
		// None.
		Animator animator = this.GetComponent<Animator>();
		if (animator.IsInTransition(0))
		{
			AnimatorTransitionInfo transitionInfo = animator.GetAnimatorTransitionInfo(0);
			if (transitionInfo.IsName("UseItem"))
			{
				return HLCharAnimationType.UseItem;
			}
			else if (transitionInfo.IsName("Idle"))
			{
				return HLCharAnimationType.Idle;
			}
			else if (transitionInfo.IsName("Walk"))
			{
				return HLCharAnimationType.Walk;
			}
			else if (transitionInfo.IsName("Run"))
			{
				return HLCharAnimationType.Run;
			}
			else if (transitionInfo.IsName("Attack"))
			{
				return HLCharAnimationType.Attack;
			}
			else if (transitionInfo.IsName("Hurt"))
			{
				return HLCharAnimationType.Hurt;
			}
			else if (transitionInfo.IsName("Death"))
			{
				return HLCharAnimationType.Death;
			}
		}
		else
		{
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			if (stateInfo.IsName("UseItem"))
			{
				return HLCharAnimationType.UseItem;
			}
			else if (stateInfo.IsName("Idle"))
			{
				return HLCharAnimationType.Idle;
			}
			else if (stateInfo.IsName("Walk"))
			{
				return HLCharAnimationType.Walk;
			}
			else if (stateInfo.IsName("Run"))
			{
				return HLCharAnimationType.Run;
			}
			else if (stateInfo.IsName("Attack"))
			{
				return HLCharAnimationType.Attack;
			}
			else if (stateInfo.IsName("Hurt"))
			{
				return HLCharAnimationType.Hurt;
			}
			else if (stateInfo.IsName("Death"))
			{
				return HLCharAnimationType.Death;
			}
		}
		return HLCharAnimationType.None;
	}

	/// <summary>
	/// 设置动画中断执行函数调用列表, 这些函数可传递参数
	/// </summary>
	/// <param name="midActions"></param>
	public void RegistMidAction(HLCharAnimationType type, List<Action<object>> midActions, List<object> parameters=null)
	{
		// 中断函数列表为 null
		if (_MidActionDict == null)
		{
			// Both dictionaries are created on the first registration, not when the component is
			// built.
			_MidActionDict = new Dictionary<HLCharAnimationType, List<Action<object>>>();
		}

		// 函数参数字典为 null
		if (_ParameterDict == null)
		{
			_ParameterDict = new Dictionary<HLCharAnimationType, List<object>>();
		}

		// 函数队列为空
		if (midActions == null || type == HLCharAnimationType.None)
		{
			// The warning uses the parent's name, so this object is expected to sit under a parent
			// transform. A null parameters list is accepted and only leaves the type without a
			// parameter queue.
			Debug.LogWarning(this.transform.parent.name + " illegal RegistMidAction()!");
			return;
		}

		// 如果发现本类型动画已经注册某执行队列, 先清除已经存在的
		if (_MidActionDict.ContainsKey(type))
		{
			// Re-registering a type discards whatever callbacks and parameters were still pending
			// for it.
			_MidActionDict.Remove(type);
		}
		if (_ParameterDict.ContainsKey(type))
		{
			_ParameterDict.Remove(type);
		}

		// 注册之
		_MidActionDict.Add(type, midActions);
		if (parameters != null)
		{
			_ParameterDict.Add(type, parameters);
		}
		// The playing type is set here rather than read from the Animator, so PlayMidAction pulls
		// from this queue whatever animation is showing.
		_PlayingType = type;
	}

	/// <summary>
	/// 播放中断动画插入的行为
	/// </summary>
	public void PlayMidAction()
	{
		// 中断Action表里没有这个类型
		if (_PlayingType == HLCharAnimationType.None || (!_MidActionDict.ContainsKey(_PlayingType)))
		{
			Debug.LogError(this.transform.parent.name + " PlayMidAction() failed by type:" + _PlayingType);
			return;
		}

		// 与此动画类型对应的动作队列
		List<Action<object>> actionList = _MidActionDict[_PlayingType];
		if (actionList == null || actionList.Count < 1)
		{
			// 空动作队列, error
			Debug.LogError(this.transform.parent.name + " PlayMidAction() failed, all actions already played:" + _PlayingType);
			return;
		}
		else
		{
			// 弹出并执行首个动作, 一般在播放动画时调用, 比如动画开始前动作0最先调用, 然后在动画播放的过程中的特定时间点会调用动作1..n
			Action<object> action = actionList[0];

			// 与此动画类型对应的参数队列
			List<object> parameterList = null;
			if (_ParameterDict.ContainsKey(_PlayingType))
			{
				parameterList = _ParameterDict[_PlayingType];
			}

			// 执行动作
			if (parameterList != null && parameterList.Count > 0)
			{
				// Parameters pair with callbacks by position: with three callbacks and one
				// parameter, the first call gets that parameter and the next two get null.
				action(parameterList[0]);
				// Removes from the very list passed to RegistMidAction, since the dictionary holds
				// that reference.
				parameterList.RemoveAt(0);
				_ParameterDict[_PlayingType] = parameterList;
			}
			else
			{
				action(null);
			}

			// 成功执行动作后将其从队列中删除
			actionList.RemoveAt(0);

			_MidActionDict[_PlayingType] = actionList;

			// 全部动作播放完毕，重置为 None
			if (actionList.Count == 0)
			{
				// After this, further PlayMidAction calls log an error until the next
				// RegistMidAction.
				_PlayingType = HLCharAnimationType.None;
			}
		}
	}

	/// <summary>
	/// 角色进行攻击
	/// </summary>
	public void DoAttack()
	{
		// Looks up HLCreature on the character's GameObject and attacks with null data.
		character.GetComponent<HLCreature>().DoAttack(null);
	}

	/// <summary>
	/// 使用道具动画事件
	/// </summary>
	public void UseItem()
	{
	}
	
	public void AutoDestruct()
	{
		GameObject bomb = GameObject.Instantiate(bombParticle);
		bomb.transform.position = this.transform.position;
		HLSingleton<HLSceneController>.Instance.AddObject(bomb, HLSceneController.LayerType.GroundEffect);
		character.AutoExplode();
	}
}
