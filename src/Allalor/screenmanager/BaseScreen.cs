namespace allalor.screenmanager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// BaseScreen.
    /// </summary>
    [DisallowMultipleComponent]
    public class BaseScreen : MonoBehaviour, IBaseScreen
    {
        /// <summary>
        /// The screen layer multiplier.
        /// </summary>
        public static int ScreenLayerMultiplier = 50;

        /// <summary>
        /// The m unique identifier.
        /// </summary>
        [ReadOnly]
        private int m_UniqueId;   
        
        /// <summary>
        /// The m layer.
        /// </summary>
        protected int m_Layer;

        /// <summary>
        /// The m screen.
        /// </summary>
        private EScreen m_Screen;

        /// <summary>
        /// The screen cameras.
        /// </summary>
        [SerializeField] 
        protected List<ScreenCamera> ScreenCameras;

        /// <summary>
        /// The m last screen.
        /// </summary>
        private EScreen m_LastScreen;

        /// <summary>
        /// The m front input blocker.
        /// </summary>
        [SerializeField] 
        private Graphic m_FrontInputBlocker;

        /// <summary>
        /// If false, the same screen cannot be stacked over this one.
        /// </summary>
        public bool CanStackWithMe = true;

        /// <summary>
        /// A demand is valid for delay sec. Use full for rapid click specially if you doing some menswap
        /// </summary>
        private const float DelaySecurClick = 0.5f;

        /// <summary>
        /// The m secure click.
        /// </summary>
        private bool m_SecureClick;

        /// <summary>
        /// The m clicks receive. Actions who is waiting to be Invoked
        /// </summary>
        private List<Action> m_ClicksReceive = new List<Action>();

        /// <summary>
        /// Closed is invoked when the screen is Destroyed.
        /// </summary>
        public event Action<ScreenResponse> Closed;

        /// <summary>
        /// Gets screen unique id identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public int UniqueId
        {
            get
            {
                return this.m_UniqueId;
            }
        }

        /// <summary>
        /// Gets screen enum id.
        /// </summary>
        /// <value>
        /// The screen.
        /// </value>
        public EScreen Screen
        {
            get
            {
                return this.m_Screen;
            }
        }

        /// <summary>
        /// Unity OnDestroy.
        /// </summary>
        protected virtual void OnDestroy()
        {
            this.Closed = null;
            this.UnregisterEvents();
        }

        /// <summary>
        /// Unity Awake.
        /// </summary>
        protected virtual void Awake()
        {
            if (this.m_FrontInputBlocker != null)
            {
                this.m_FrontInputBlocker.gameObject.SetActive(true);
                this.UnlockInputs();
                Color temp = Color.white;
                temp.a = 0;
                this.m_FrontInputBlocker.color = temp;
            }

            this.m_SecureClick = false;
            this.m_UniqueId = UniqueIdentifier.GetNext();
            this.SetCameraLayers();
            this.RegisterEvents();
            this.OnAwake();
        }

        /// <summary>
        /// Sets the screen camera layers.
        /// </summary>
        protected virtual void SetCameraLayers()
        {
            foreach (ScreenCamera tempScreenCamera in this.ScreenCameras)
            {
                tempScreenCamera.SetScreenCameraLayerMask();
                tempScreenCamera.SetScreenLayer(m_Layer);
            }
        }

        /// <summary>
        /// Sets the screen data.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        /// <param name="aLayerIndex">A layer index.</param>
        /// <param name="aLastScreen">A last screen.</param>
        public void SetScreenData(EScreen aScreen, int aLayerIndex, EScreen aLastScreen)
        {
            this.m_Screen = aScreen;
            this.m_Layer = aLayerIndex;
            this.m_LastScreen = aLastScreen;

            foreach (ScreenCamera tempScreenCamera in this.ScreenCameras)
            {
                tempScreenCamera.SetScreenLayer(aLayerIndex);
            }
        }

        /// <summary>
        /// Sets the infos.
        /// </summary>
        /// <param name="aInfos">A infos.</param>
        public virtual void SetInfos(object aInfos)
        {
        }

        /// <summary>
        /// Called on awake.
        /// </summary>
        protected virtual void OnAwake()
        {
        }

        /// <summary>
        /// Called on animation start.
        /// </summary>
        protected virtual void OnAnimationInStart()
        {
        }

        /// <summary>
        /// Called on animation end.
        /// </summary>
        protected virtual void OnAnimationInEnd()
        {
        }

        /// <summary>
        /// Unity Update
        /// </summary>
        protected virtual void Update()
        {
            if (m_ClicksReceive.Count > 0)
            {
                if (m_ClicksReceive[0] != null)
                {
                    this.StartCoroutine(this.WaitSecureClick(m_ClicksReceive[0]));
                    this.m_ClicksReceive.Clear();
                    this.m_ClicksReceive = new List<Action>();
                }
                else
                {
                    this.m_ClicksReceive.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Notify manager to remove this screen.
        /// </summary>
        public void Close()
        {
            this.Close(EScreenResponse.Cancel);
        }

        /// <summary>
        /// Closes the with specific response.
        /// </summary>
        /// <param name="aResponse">A response.</param>
        protected void Close(EScreenResponse aResponse)
        {
            ScreenResponse tempResponse = new ScreenResponse()
            {
                UserResponse = aResponse,
                Screen = this
            };

            this.Closed.SafeInvoke(tempResponse);
        }

        /// <summary>
        /// Shows the screen and close current; the shown screen can come back to this one.
        /// </summary>
        protected void ShowScreenAndCloseCurrent(EScreen aScreen)
        {
            this.ShowScreenAndCloseCurrent(aScreen, true);
        }

        /// <summary>
        /// Shows the screen and close current by giving the back screen.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        /// <param name="aCanComeBack">If true, it will send the last screen.</param>
        /// <param name="aInfosForScreen">Info for screen.</param>
        /// <param name="aCanScreenStack">If false it wont stack up the same screen over an existing one.</param>
        protected void ShowScreenAndCloseCurrent(EScreen aScreen, bool aCanComeBack, object aInfosForScreen = null, bool aCanScreenStack = true)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " BaseScreen::ShowScreenAndCloseCurrent From:" + this.m_Screen + " to " + aScreen + " aCanComeBack:" + aCanComeBack + " aCanScreenStack:" + aCanScreenStack + " infos:" + (aInfosForScreen != null ? "yes" : "no"));
            }

            MonoSingleton<ScreenManager>.Instance.AttachScreen(aScreen, aCanComeBack ? this.m_Screen : EScreen.None, aInfosForScreen, aCanScreenStack);
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
        }

        /// <summary>
        /// Shows the screen and close current by giving the back screen.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        /// <param name="aScreenToBack">A comes back screen in case the other one does not exist.</param>
        /// <param name="aInfosForScreen">Infos for screen.</param>
        /// <param name="aCanScreenStack">If false it wont stack up the same screen over an existing one.</param>
        protected void ShowScreenAndCloseCurrent(EScreen aScreen, EScreen aScreenToBack, object aInfosForScreen = null, bool aCanScreenStack = true)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " BaseScreen::ShowScreenAndCloseCurrent From:" + this.m_Screen + " to " + aScreen + "ScreenToback:" + aScreenToBack + " aCanScreenStack:" + aCanScreenStack + " infos:" + (aInfosForScreen != null ? "yes" : "no"));
            }

            MonoSingleton<ScreenManager>.Instance.AttachScreen(aScreen, aScreenToBack, aInfosForScreen, aCanScreenStack);
            MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
        }

        /// <summary>
        /// Shows the last screen and close current.
        /// </summary>
        public void ShowLastScreenAndCloseCurrent()
        {
            this.ShowLastScreenAndCloseCurrent(null);
        }

        /// <summary>
        /// Shows the last screen and close current.
        /// </summary>
        /// <param name="aInfosForScreen">A infos for screen.</param>
        public void ShowLastScreenAndCloseCurrent(object aInfosForScreen)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " BaseScreen::ShowLastScreenAndCloseCurrent From:" + this.m_Screen + " to " + m_LastScreen + " infos:" + (aInfosForScreen != null ? "yes" : "no"));
            }

            if (this.CanComeBackToLastScreen())
            {
                MonoSingleton<ScreenManager>.Instance.AttachScreen(m_LastScreen, EScreen.None, aInfosForScreen);
            }
            else
            {
                MonoSingleton<ScreenManager>.Instance.AttachScreen(EScreen.MainMenu, EScreen.None, aInfosForScreen);
            }

            MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
        }

        /// <summary>
        /// Determines si we can come back to last screen is not null
        /// </summary>
        /// <returns></returns>
        public bool CanComeBackToLastScreen()
        {
            return !(m_LastScreen == EScreen.None);
        }

        /// <summary>
        /// Gets the lasts screen
        /// </summary>
        /// <returns></returns>
        public EScreen GetLastScreen()
        {
            return m_LastScreen;
        }

        /// <summary>
        /// Subscribe screen events handlers.
        /// </summary>
        protected virtual void RegisterEvents()
        {
        }

        /// <summary>
        /// Unsubscribe screen events handlers.
        /// </summary>
        protected virtual void UnregisterEvents()
        {
        }

        /// <summary>
        /// Enables the screen cameras.
        /// </summary>
        public void EnableScreenCameras()
        {
            for (int i = 0; i < this.ScreenCameras.Count; i++)
            {
                if (this.ScreenCameras[i].Camera != null)
                {
                    this.ScreenCameras[i].Camera.enabled = true;
                }
            }
        }

        /// <summary>
        /// Disables the screen cameras.
        /// </summary>
        public void DisableScreenCameras()
        {
            for (int i = 0; i < this.ScreenCameras.Count; i++)
            {
                this.ScreenCameras[i].Camera.enabled = false;
            }
        }

        /// <summary>
        /// Locks the inputs.
        /// </summary>
        protected void LockInputs()
        {
            if (this.m_FrontInputBlocker != null)
            {
                this.m_FrontInputBlocker.raycastTarget = true;
            }
        }

        /// <summary>
        /// Unlocks the inputs.
        /// </summary>
        protected void UnlockInputs()
        {
            if (this.m_FrontInputBlocker != null)
            {
                this.m_FrontInputBlocker.raycastTarget = false;
            }
        }

        /// <summary>
        /// Every fast click will call only first one
        /// </summary>
        /// <param name="aCallBackClick"></param>
        protected void OnSecureClick(Action aCallBackClick)
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " BaseScreen::OnSecureClick " + name);
            }

            if (m_SecureClick)
            {
                return;
            }

            m_SecureClick = true;
            this.m_ClicksReceive.Add(aCallBackClick);
            this.LockInputs();
        }

        /// <summary>
        /// Waits the secure click.
        /// </summary>
        /// <returns>The secure click.</returns>
        /// <param name="aCallBackClick">A call back click.</param>
        private IEnumerator WaitSecureClick(Action aCallBackClick)
        {
            yield return null;
            yield return null;

            aCallBackClick.SafeInvoke();

            yield return new WaitForSeconds(DelaySecurClick);
            m_SecureClick = false;
        }
        
        /// <summary>
        /// It will alert when we loose the connection. Use to call WebServices when done.
        /// </summary>
        public virtual void LostConnection()
        {
        }

        /// <summary>
        /// Reset to the current screen
        /// </summary>
        /// <returns>The at the end of frame.</returns>
        protected IEnumerator Wait_CleanScreen()
        {
            yield return null;
            yield return null;
            yield return null;

            this.CleanScreen();
        }

        /// <summary>
        /// Cleans the screen. Fresth start if you want to call it.
        /// </summary>
        protected virtual void CleanScreen()
        {
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log("BaseScreen::CleanScreen " + name);
            }
        }
    }
}
