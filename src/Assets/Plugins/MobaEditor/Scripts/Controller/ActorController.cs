/*
 * Drives a character's Animator from gameplay calls and passes animation callbacks back out as C#
 * events. On Awake it caches the body renderers and records which parameter hashes the Animator
 * controller defines. Every Set/Reset wrapper checks that set, so writing a parameter the
 * controller lacks is silently skipped. The public state calls first check that the object and
 * Animator are active, then write a type integer with a trigger, or a bool. Win and Lose schedule
 * a delayed bool through UniRx timers held in a CompositeDisposable that Reset clears, and the
 * fat-factor methods write the _Obesity shader value into body and weapon materials.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
//================================================
/*
 * 1.Actor角色控制器：
 *      (1)角色Animator状态的PushParameter()操作
 *      (4)监听Animator的OntoLeftEvent和OntoRightEvent事件
 */
//================================================
namespace Assets.Plugins.MobaEditor.Scripts.Controller
{
    public class ActorController : MonoBehaviour
    {
        /// <summary>
        /// Each parameter name is hashed once for the type, so parameter writes pass an int instead
        /// of a string.
        /// </summary>
        private static readonly int hForwardVelocity    = Animator.StringToHash("ForwardVelocity");
        private static readonly int hStrafeVelocity     = Animator.StringToHash("StrafeVelocity");
        private static readonly int hMoveSpeed          = Animator.StringToHash("MoveSpeed");

        private static readonly int hIsDead             = Animator.StringToHash("IsDead");
        private static readonly int hDeadType           = Animator.StringToHash("DeadType");
        private static readonly int hIsBuild            = Animator.StringToHash("IsBuild");
        private static readonly int hBuildType          = Animator.StringToHash("BuildType");
        private static readonly int hWeaponFire         = Animator.StringToHash("WeaponFire");
        private static readonly int hWeaponType         = Animator.StringToHash("WeaponType");
        private static readonly int hIsDamage           = Animator.StringToHash("IsDamage");
        private static readonly int hDamageType         = Animator.StringToHash("DamageType");
        private static readonly int hIsBattleEnd        = Animator.StringToHash("IsBattleEnd");
        private static readonly int hIsWin              = Animator.StringToHash("IsWin");
        private static readonly int hIsLose             = Animator.StringToHash("IsLose");
        private static readonly int hIsShowIdle         = Animator.StringToHash("IsShowIdle");
        private static readonly int hIsFlying = Animator.StringToHash("IsFlying");



        /// <summary>
        /// Written to the _Obesity material property by the in-game model methods; m_UIFatFactor is
        /// the value SwitchModelState_UI writes.
        /// </summary>
        [SerializeField]
        private float m_GameFatFactor; //脂肪值
        [SerializeField]
        private float m_UIFatFactor;
        /// <summary>
        /// Sent as MoveSpeed on every movement push and by Reset.
        /// </summary>
        [SerializeField]
        private float m_MoveSpeed = 1f;//角色奔跑速度基数

        private Animator mAnimatorController  = null;
        /// <summary>
        /// Fetches the Animator on this object on first use and caches it; if there is none, the
        /// lookup is tried again on each access.
        /// </summary>
        private Animator AnimatorController
        {
            get
            {
                if (mAnimatorController == null)
                {
                    mAnimatorController = transform.GetComponent<Animator>();
                }
                return mAnimatorController;
            }

        }

        /// <summary>
        /// Hashes of the parameters the controller defines, filled in Awake; until then it is empty
        /// and every wrapper does nothing.
        /// </summary>
        private HashSet<int> parameterSet = new HashSet<int>();

        /// <summary>
        /// Holds the pending Win/Lose timer subscriptions so Reset can dispose them.
        /// </summary>
        private CompositeDisposable mDisposables = new CompositeDisposable();

        /// <summary>
        /// Writes only when the parameter exists in parameterSet, so one script can serve
        /// controllers that define different parameters.
        /// </summary>
        private void SetFloat(int nameHash, float value)
        {
            if (parameterSet.Contains(nameHash))
            {
                AnimatorController.SetFloat(nameHash, value);
            }
        }
        /// <summary>
        /// Applies values in pairs; if the two arrays differ in length, nothing is written at all
        /// rather than a partial update.
        /// </summary>
        private void SetFloat(int[] nameHashes, params float[] values)
        {
            if (nameHashes.Length == values.Length)
            {
                for (int i = 0; i < values.Length; ++i)
                {
                    SetFloat(nameHashes[i], values[i]);
                }
            }
        }
        private void SetInteger(int nameHash, int value)
        {
            if (parameterSet.Contains(nameHash))
            {
                AnimatorController.SetInteger(nameHash, value);
            }
        }
        private void SetInteger(int[] nameHashes, params int[] values)
        {
            if (nameHashes.Length == values.Length)
            {
                for (int i = 0; i < values.Length; ++i)
                {
                    SetInteger(nameHashes[i], values[i]);
                }
            }
        }
        private void SetBool(int nameHash, bool value)
        {
            if (parameterSet.Contains(nameHash))
            {
                AnimatorController.SetBool(nameHash, value);
            }
        }
        private void SetBool(int[] nameHashes, params bool[] values)
        {
            if (nameHashes.Length == values.Length)
            {
                for (int i = 0; i < values.Length; ++i)
                {
                    SetBool(nameHashes[i], values[i]);
                }
            }
        }
        private void ResetTrigger(int nameHash)
        {
            if (parameterSet.Contains(nameHash))
            {
                AnimatorController.ResetTrigger(nameHash);
            }
        }
        /// <summary>
        /// The params overloads loop over the single-hash versions, so each hash is checked against
        /// parameterSet on its own.
        /// </summary>
        private void ResetTrigger(params int[] nameHashes)
        {
            for (int i = 0; i < nameHashes.Length; ++i)
            {
                ResetTrigger(nameHashes[i]);
            }
        }
        private void SetTrigger(int nameHash)
        {
            if (parameterSet.Contains(nameHash))
            {
                AnimatorController.SetTrigger(nameHash);
            }
        }
        private void SetTrigger(params int[] nameHashes)
        {
            for (int i = 0; i < nameHashes.Length; ++i)
            {
                SetTrigger(nameHashes[i]);
            }
        }

        /// <summary>
        /// The Begin/Work/End events for each action are raised by the private relay methods
        /// further down.
        /// </summary>
        public event Action OnOntoLeftEvent;
        public event Action OnOntoRightEvent;

        public event Action<DeadType> OnDeathBeginEvent;
        public event Action<DeadType> OnDeathWorkEvent;
        public event Action<DeadType> OnDeathEndEvent;

        public event Action<BuildType> OnBuildBeginEvent;
        public event Action<BuildType> OnBuildWorkEvent;
        public event Action<BuildType> OnBuildEndEvent;

        public event Action<HeroWeaponType> OnWeaponBeginEvent;
        public event Action<HeroWeaponType> OnWeaponWorkEvent;
        public event Action<HeroWeaponType> OnWeaponEndEvent;

        public event Action<DamageType> OnDamageBeginEvent;
        public event Action<DamageType> OnDamageWorkEvent;
        public event Action<DamageType> OnDamageEndEvent;

        public event Action OnWinBeginEvent;
        public event Action OnWinWorkEvent;
        public event Action OnWinEndEvent;

        public event Action OnLoseBeginEvent;
        public event Action OnLoseWorkEvent;
        public event Action OnLoseEndEvent;

        /// <summary>
        /// Renderers found under this object at Awake. GetComponentsInChildren skips inactive
        /// children by default, so renderers activated later are not included.
        /// </summary>
        public Renderer[] BodyRenderers { get; private set; }
        /// <summary>
        /// The parameter set built here gates every Animator write, so no parameter write takes
        /// effect before Awake has run.
        /// </summary>
        private void Awake()
        {
            this.BodyRenderers = transform.GetComponentsInChildren<Renderer>();

            AnimatorControllerParameter[] parameters = AnimatorController.parameters;
            foreach (var parameter in parameters)
            {
                parameterSet.Add(parameter.nameHash);
            }
        }

        /// <summary>
        /// Calling Reset here also disposes any pending Win/Lose timers, so they do not fire after
        /// the object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            Reset();
        }

        /// <summary>
        /// Returns the movement, build, weapon, damage and battle-end parameters to neutral values.
        /// The Animator writes are skipped when it is inactive, but the pending timers are disposed
        /// in every case.
        /// </summary>
        public void Reset()
        {
            if (AnimatorController.isActiveAndEnabled)
            {
                SetFloat(hForwardVelocity, 0);
                SetFloat(hStrafeVelocity, 0);
                SetFloat(hMoveSpeed, m_MoveSpeed);
                SetInteger(hBuildType, 0);
                ResetTrigger(hIsBuild);
                SetInteger(hWeaponType, 0);
                ResetTrigger(hWeaponFire);
                SetInteger(hDamageType, 0);
                ResetTrigger(hIsDamage);
                ResetTrigger(hIsBattleEnd);
                SetBool(hIsWin, false);
                SetBool(hIsLose, false);
                SetBool(hIsShowIdle, false);
                SetBool(hIsFlying, false);
            }
            // Clear disposes the timer subscriptions, cancelling any delayed IsWin or IsLose write
            // that has not fired yet.
            mDisposables.Clear();
        }

        private void OnOntoLeft()
        {
            if (OnOntoLeftEvent != null)
            {
                OnOntoLeftEvent();
            }
        }
        private void OnOntoRight()
        {
            if (OnOntoRightEvent != null)
            {
                OnOntoRightEvent();
            }
        }

        /// <summary>
        /// Each relay takes the action type as an int and casts it to the enum; a number with no
        /// named member is still passed on as that value.
        /// </summary>
        private void OnDeathBegin(int type)
        {
            if (OnDeathBeginEvent != null)
            {
                OnDeathBeginEvent((DeadType)type);
            }
        }
        private void OnDeathWork(int type)
        {
            if (OnDeathWorkEvent != null)
            {
                OnDeathWorkEvent((DeadType)type);
            }

        }
        private void OnDeathEnd(int type)
        {
            if (OnDeathEndEvent != null)
            {
                OnDeathEndEvent((DeadType)type);
            }
        }

        private void OnBuildBegin(int type)
        {
            if (OnBuildBeginEvent != null)
            {
                OnBuildBeginEvent((BuildType)type);
            }
        }
        private void OnBuildWork(int type)
        {
            if (OnBuildWorkEvent != null)
            {
                OnBuildWorkEvent((BuildType)type);
            }
        }
        private void OnBuildEnd(int type)
        {
            if (OnBuildEndEvent != null)
            {
                OnBuildEndEvent((BuildType)type);
            }
        }

        private void OnWeaponBegin(int type)
        {
            if (OnWeaponBeginEvent != null)
            {
                OnWeaponBeginEvent((HeroWeaponType)type);
            }
        }
        private void OnWeaponWork(int type)
        {
            if (OnWeaponWorkEvent != null)
            {
                OnWeaponWorkEvent((HeroWeaponType)type);
            }
        }
        private void OnWeaponEnd(int type)
        {
            if (OnWeaponEndEvent != null)
            {
                OnWeaponEndEvent((HeroWeaponType)type);
            }
        }
        private void OnDamageBegin(int type)
        {
            if (OnDamageBeginEvent != null)
            {
                OnDamageBeginEvent((DamageType)type);
            }
        }
        private void OnDamageWork(int type)
        {
            if (OnDamageWorkEvent != null)
            {
                OnDamageWorkEvent((DamageType)type);
            }
        }
        private void OnDamageEnd(int type)
        {
            if (OnDamageEndEvent != null)
            {
                OnDamageEndEvent((DamageType)type);
            }
        }

        private void OnWinBegin()
        {
            if (OnWinBeginEvent != null)
            {
                OnWinBeginEvent();
            }
        }

        private void OnWinWork()
        {
            if (OnWinWorkEvent != null)
            {
                OnWinWorkEvent();
            }
        }
        private void OnWinEnd()
        {
            if (OnWinEndEvent != null)
            {
                OnWinEndEvent();
            }
        }

        private void OnLoseBegin()
        {
            if (OnLoseBeginEvent != null)
            {
                OnLoseBeginEvent();
            }
        }

        private void OnLoseWork()
        {
            if (OnLoseWorkEvent != null)
            {
                OnLoseWorkEvent();
            }
        }

        private void OnLoseEnd()
        {
            if (OnLoseEndEvent != null)
            {
                OnLoseEndEvent();
            }
        }


        /// <summary>
        /// Gate for every public state push: this GameObject must be active itself and the Animator
        /// active and enabled.
        /// </summary>
        private bool checkLimit
        {
            get
            {
                return gameObject.activeSelf && AnimatorController.isActiveAndEnabled;
            }
        }

        /// <summary>切换游戏内模式的模型状态(这个专门是用来处理装备的所有模型)</summary>
        /// <param name="weaponGameObject"></param>
        public void SwitchModelState_Game(GameObject weaponGameObject)
        {
            // Only the weapon is updated here; setHeroState_Game sets the body. Renderer.materials
            // gives the renderer its own material instances, so the shared material asset is not
            // changed.
            if (weaponGameObject != null)
            {
                //武器部分
                Renderer[] weaponRenderers = weaponGameObject.GetComponentsInChildren<Renderer>();
                foreach (var render in weaponRenderers)
                {
                    foreach (var material in render.materials)
                    {
                        if (material.HasProperty("_Obesity"))
                        {
                            material.SetFloat("_Obesity", this.m_GameFatFactor);
                        }
                    }
                }
            }
        }

        /// <summary>前端这边设置英雄的胖瘦状况</summary>
        public void setHeroState_Game()
        {
            //身体部分
            foreach (var render in BodyRenderers)
            {
                // Materials without an _Obesity property are skipped.
                foreach (var material in render.materials)
                {
                    if (material.HasProperty("_Obesity"))
                    {
                        material.SetFloat("_Obesity", this.m_GameFatFactor);
                    }
                }
            }
        }

        /// <summary>
        /// UI version that sets both body and weapon to m_UIFatFactor; a null weapon only skips the
        /// weapon part.
        /// </summary>
        public void SwitchModelState_UI(GameObject weaponGameObject)
        {
            foreach (var render in BodyRenderers)
            {
                foreach (var material in render.materials)
                {
                    if (material.HasProperty("_Obesity"))
                    {
                        material.SetFloat("_Obesity", m_UIFatFactor);
                    }
                }
            }
            if (weaponGameObject != null)
            {
                //武器部分
                Renderer[] weaponRenderers = weaponGameObject.GetComponentsInChildren<Renderer>();
                foreach (var render in weaponRenderers)
                {
                    foreach (var material in render.materials)
                    {
                        if (material.HasProperty("_Obesity"))
                        {
                            material.SetFloat("_Obesity", m_UIFatFactor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ForwardVelocity gets axisX, and StrafeVelocity gets axisY with its sign flipped whenever
        /// axisX is negative. For example, (-0.5, 0.8) sends -0.5 and -0.8, while (0.5, 0.8) sends
        /// both unchanged. MoveSpeed is sent again from m_MoveSpeed each time.
        /// </summary>
        public void PushMoveParameter(float axisX, float axisY)
        {
            if (!checkLimit)
            {
                return;
            }
            float xSpeed = axisX;
            float ySpeed = axisY;
            if (xSpeed<0) {
                ySpeed = axisY *-1;
            }
                SetFloat(hForwardVelocity, xSpeed);
            SetFloat(hStrafeVelocity, ySpeed);
            SetFloat(hMoveSpeed, m_MoveSpeed);
        }

        /// <summary>
        /// The type integer and its trigger are set in the same call, so a transition that tests
        /// both sees the matching type; Build, WeaponFire and Damage follow the same pattern.
        /// </summary>
        public void Dead(DeadType type)
        {
            if (!checkLimit)
            {
                return;
            }
            SetInteger(hDeadType, (int)type);
            SetTrigger(hIsDead);

        }

        public void Build(BuildType type)
        {
            if (!checkLimit)
            {
                return;
            }
            SetInteger(hBuildType, (int)type);
            SetTrigger(hIsBuild);
        }
        public void WeaponFire(HeroWeaponType type)
        {
            if (!checkLimit)
            {
                return;
            }
            SetInteger(hWeaponType, (int)type);
            SetTrigger(hWeaponFire);
        }
        public void Damage(DamageType type)
        {
            if (!checkLimit)
            {
                return;
            }
            SetInteger(hDamageType, (int)type);
            SetTrigger(hIsDamage);
        }

        /// <summary>
        /// Fires IsBattleEnd at once and sets IsWin after delay seconds through a UniRx timer. The
        /// timer is kept in mDisposables, so a Reset before it fires cancels the IsWin write. The
        /// delayed write does not check checkLimit again, though SetBool still needs the parameter
        /// to exist.
        /// </summary>
        public void Win(float delay = 0)
        {
            if (!checkLimit)
            {
                return;
            }
            SetTrigger(hIsBattleEnd);
            Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ =>
            {
                SetBool(hIsWin, true);
            }).AddTo(mDisposables);
        }

        /// <summary>
        /// Mirrors Win, setting IsLose after the delay.
        /// </summary>
        public void Lose(float delay = 0)
        {
            if (!checkLimit)
            {
                return;
            }
            SetTrigger(hIsBattleEnd);
            Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ =>
            {
                SetBool(hIsLose, true);
            }).AddTo(mDisposables);
        }
        /// <summary>
        /// IsShowIdle stays true until Reset clears it.
        /// </summary>
        public void ShowIdle()
        {
            if (!checkLimit)
            {
                return;
            }
            SetBool(hIsShowIdle, true);
        }

        // 飞机飞起来屏蔽一部分动画，飞机在地上走可以忽略这个接口
        public void setFlying(bool isFlying)
        {
            // Like the other pushes, this is ignored while the object or Animator is inactive.
            if (!checkLimit)
            {
                return;
            }
            SetBool(hIsFlying, isFlying);
        }

    }
}
