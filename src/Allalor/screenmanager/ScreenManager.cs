namespace allalor.screenmanager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// ScreenManager.
    /// </summary>
    public class ScreenManager : MonoSingleton<ScreenManager>, IScreenManager
    {
        /// <summary>
        /// It will be called before the transition. The current screen is passed to the call back
        /// </summary>
        public Action<BaseScreen, EScreen> OnChangeScreenBegin;
                        
        /// <summary>
        /// It will be called when all transition end. The current screen is passed to the call back
        /// </summary>
        public Action<EScreen, BaseScreen> OnChangeScreenEnd;

        /// <summary>
        /// Raised when transition out start
        /// </summary>
        public Action<BaseScreen> OnTransitionOutStart;

        /// <summary>
        /// Raised when transition in start
        /// </summary>
        public Action<BaseScreen> OnTransitionInStart;

        /// <summary>
        /// The determines how far the screens are spaced.
        /// </summary>
        private const float SCREEN_POSITION_INCREMENT = 100f;

        /// <summary>
        /// The screens start position offset.
        /// </summary>
        private const float m_ScreenPositionMax = 25000f;

        /// <summary>
        /// The m screens.
        /// </summary>
        [SerializeField]
        [Header("Basic properties")]
        private UIScreen m_Screens;

        /// <summary>
        /// The m layers.
        /// </summary>
        [SerializeField]
        private ScreenLayer m_Layers;

        /// <summary>
        /// The transition screen.
        /// </summary>
        private BaseTransitionScreen m_TransitionScreen;
        
        /// <summary>
        /// The m current screen.
        /// </summary>
        private BaseScreen m_CurrentScreen;

        /// <summary>
        /// Determines whether or not we are in transition phase between one screen and another.
        /// </summary>
        private bool m_InTransition;

        /// <summary>
        /// Default reference transition screen
        /// </summary>
        [SerializeField]
        private EScreen m_RefTransitionScreen = EScreen.DefaultTransition;

        /// <summary>
        /// Last horizontal position given to a screen.
        /// </summary>
        private static float m_ScreenIncrementValueX = -m_ScreenPositionMax;

        private static float m_ScreenIncrementValueY = -m_ScreenPositionMax;

        /// <summary>
        /// Gets the next position the newly created screen will use.
        /// </summary>
        /// <value>
        /// The screen next position.
        /// </value>
        private static float ScreenNextPositionX
        {
            get
            {
                m_ScreenIncrementValueX = m_ScreenIncrementValueX + SCREEN_POSITION_INCREMENT;
                return m_ScreenIncrementValueX;
            }
        }

        private static float ScreenNextPositionY
        {
            get
            {
                return m_ScreenIncrementValueY;
            }
        }

        /// <summary>
        /// Cache list of transform to compare easily
        /// </summary>
        private readonly Dictionary<string, Transform> m_ScreenLayerToTransformMap = new Dictionary<string, Transform>(8);

        /// <summary>
        /// All screen I did remove will be processed here
        /// </summary>
        private Queue<BaseScreen> m_screensToClose = new Queue<BaseScreen>();

        /// <summary>
        /// Gets a value indicating whether it is in transition.
        /// </summary>
        /// <value>
        /// true if in transition; otherwise, false.
        /// </value>
        public bool InTransition
        {
            get
            {
                return m_InTransition;
            }
        }

        /// <summary>
        /// Initialize all about screen and layers
        /// </summary>
        protected override void Init()
        {
            this.CreateLayerHierarchy();
        }

        /// <summary>
        /// Unity's LateUpdate. Last frame before the GPU render.
        /// </summary>
        private void LateUpdate()
        {
            while (m_screensToClose.Count > 0)
            {
                m_screensToClose.Dequeue().Close();
            }
        }

        /// <summary>
        /// Gets the layers.
        /// </summary>
        /// <value>
        /// The layers.
        /// </value>
        public ScreenLayer Layers
        {
            get
            {
                return this.m_Layers;
            }
        }

        /// <summary>
        /// Creates ScreenLayer hierarchy.
        /// </summary>
        // ReSharper disable PossibleNullReferenceException
        private void CreateLayerHierarchy()
        {
            int tempIndex = 0;
            var tempScreenLayerNames = m_Layers.GetLayersNames();
            for (int i = 0, imax = m_Layers.m_Layers.Count; i < imax; i++)
            {
                var tempScreenLayerName = tempScreenLayerNames[i];
                var tempLayerGO = new GameObject(++tempIndex + ". " + tempScreenLayerName);
                tempLayerGO.transform.SetParent(transform, false);

                //we cache transform to compare easily after
                this.m_ScreenLayerToTransformMap.Add(tempScreenLayerName, tempLayerGO.transform);
            }
        }

        /// <summary>
        /// Layers the by identifier.
        /// </summary>
        /// <returns>
        /// The by identifier.
        /// </returns>
        /// <param name='aReferenceIdentifier'>
        /// A reference identifier.
        /// </param>
        private Transform GetLayerTransform(string aReferenceIdentifier)
        {
            Transform tempTransform;

            return m_ScreenLayerToTransformMap.TryGetValue(aReferenceIdentifier, out tempTransform) ? tempTransform : null;
        }
        
        /// <summary>
        /// Gets the screens.
        /// </summary>
        /// <value>
        /// The screens.
        /// </value>
        public UIScreen Screens
        {
            get
            {
                return this.m_Screens;
            }
        }

        /// <summary>
        /// Attaches a screen by identifier.
        /// </summary>
        /// <param name="aReferenceIdentifier">A reference identifier.</param>
        /// <param name="aLastScreen">A last screen.</param>
        /// <param name="aCanScreenStack">If false it wont stack up the same screen over an existing one.</param>
        public BaseScreen AttachScreen(EScreen aReferenceIdentifier, EScreen aLastScreen, object aInfosForScreen = null, bool aCanScreenStack = true)
        {
            UIScreenData tempUIScreenData = m_Screens.GetScreen(aReferenceIdentifier);

            if (tempUIScreenData == null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    var tempMessage = string.Format("Invalid Screen with identifier '{0}'", aReferenceIdentifier);
                    Debug.LogError(tempMessage);
                }

                return null;
            }

            if (!aCanScreenStack && ScreenExist(aReferenceIdentifier))
            {
                return null;
            }

            return this.AttachScreen(tempUIScreenData, aLastScreen, aInfosForScreen);  
        }

        /// <summary>
        /// Attaches a screen by identifier, with no screen to come back to.
        /// </summary>
        public BaseScreen AttachScreen(EScreen aReferenceIdentifier)
        {
            return this.AttachScreen(aReferenceIdentifier, EScreen.None);
        }

        /// <summary>
        /// Attaches the  screen with specific layer identifier
        /// </summary>
        /// <param name="aScreen"></param>
        /// <param name="aLayer"></param>
        /// <param name="aLastScreen"></param>
        /// <param name="aCanScreenStack"></param>
        /// <returns></returns>
        public BaseScreen AttachScreen(EScreen aScreen, string aLayer, EScreen aLastScreen, object aInfosForScreen = null, bool aCanScreenStack = true)
        {
            UIScreenData tempUIScreenData = null;
            if (m_Screens.GetScreen(aScreen) != null)
            {
                tempUIScreenData = new UIScreenData();
                tempUIScreenData.m_Type = m_Screens.GetScreen(aScreen).m_Type;
                tempUIScreenData.m_Layer = aLayer;
                tempUIScreenData.m_ScreenResourcePath = m_Screens.GetScreen(aScreen).m_ScreenResourcePath;
            }

            if (tempUIScreenData == null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    var tempMessage = string.Format("Invalid Screen with identifier '{0}'", aScreen);
                    Debug.LogError(tempMessage);
                }

                return null;
            }

            if (!aCanScreenStack && ScreenExist(aScreen))
            {
                return null;
            }

            return this.AttachScreen(tempUIScreenData, aLastScreen, aInfosForScreen);   
        }

        /// <summary>
        /// Removes the screen by instance.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        public void RemoveScreen(BaseScreen aScreen)
        {
            if (aScreen == null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.LogWarning("ScreenManager::RemoveScreen null Screen");
                }
                
                return;
            }
            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " ScreenManager::RemoveScreen " + aScreen.Screen);
            }
            
            //delegate the handle of closing screen at the end of frame to prevent from omitting to process events
            this.m_screensToClose.Enqueue(aScreen);
        }

        /// <summary>
        /// Removes the screen by identifier.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        public void RemoveScreen(EScreen aScreen)
        {
            var tempScreen = GetScreen(aScreen);
            if (tempScreen != null)
            {
                RemoveScreen(tempScreen);
            }
        }

        /// <summary>
        /// Removes the  all screens  on a specific  layer  identifier.
        /// </summary>
        /// <param name="aLayer">A layer.</param>
        public void RemoveAllScreenOnLayer(string aLayer)
        {
            if (m_Layers.LayerExist(aLayer))
            {
                BaseScreen[] tempScreens = this.GetLayerTransform(aLayer).GetComponentsInChildren<BaseScreen>();

                for (int i = 0; i < tempScreens.Length; i++)
                {
                    RemoveScreen(tempScreens[i]);
                }
            }
            else if (ApplicationManager.useDebugLog)
            {
                Debug.LogWarning("ScreenManager::RemoveAllScreenOnLayer Layer " + aLayer + " not exist");
            }
        }

        /// <summary>
        /// Removes the  all screens  on a screen's layer  identifier.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        public void RemoveAllScreenOnLayer(EScreen aScreen)
        {
            if (m_Screens.GetScreen(aScreen) != null)
            {
                RemoveAllScreenOnLayer(m_Screens.GetScreen(aScreen).m_Layer);
            }
            else if (ApplicationManager.useDebugLog)
            {
                Debug.LogError("ScreenManager::RemoveAllScreenOnLayer no found screen " + aScreen);
            }
        }

        /// <summary>
        /// Removes all the screen except any type included in the list.
        /// </summary>
        /// <param name="aScreenExclude">A screen exclude.</param>
        public void RemoveAllScreen(List<EScreen> aScreenExclude)
        {
            Array  tempScreens = Enum.GetValues(typeof(EScreen));

            for (int i = 0; i < tempScreens.Length; i++)
            {
                if (!aScreenExclude.Contains((EScreen)tempScreens.GetValue(i)))
                {
                    RemoveScreen((EScreen)tempScreens.GetValue(i));
                }
            }
        }

        /// <summary>
        /// Attaches a screen.
        /// </summary>
        /// <param name="aScreenData">A screen data.</param>
        /// <param name="aLastScreen">A last screen.</param>
        /// <param name="aInfosForScreen">Infos for screen.</param>
        private BaseScreen AttachScreen(UIScreenData aScreenData, EScreen aLastScreen, object aInfosForScreen)
        {
            Transform tempLayer = GetLayerTransform(aScreenData.m_Layer);

            if (tempLayer == null)
            {
                if (ApplicationManager.useDebugLog)
                {
                    string tempMessage = string.Format("Invalid Layer with identifier '{0}'", aScreenData.m_Layer);
                    Debug.LogError(tempMessage);
                }
                
                return null;
            }

            if (ContainScreen(aScreenData.m_Type))
            {
                bool tempIsInClosingProcess = false;
                var tempScreenToClose = m_screensToClose.ToList();

                for (int i = 0; i < tempScreenToClose.Count; i++)
                {
                    if (tempScreenToClose[i].Screen == aScreenData.m_Type)
                    {
                        tempIsInClosingProcess = true;
                        break;
                    }                    
                }

                if (!tempIsInClosingProcess && !GetScreen(aScreenData.m_Type).CanStackWithMe)
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        string tempMessage = string.Format("Screen '{0}' is already exist and can stack it", aScreenData.m_Layer);
                        Debug.LogError(tempMessage);
                    }

                    return null;
                }
            }

            if (ApplicationManager.useDebugLog)
            {
                Debug.Log(Time.frameCount + " ScreenManager::AttachScreen Next:" + aScreenData.m_Type + " LastScreen:" + aLastScreen + " infos:" + (aInfosForScreen != null ? "yes" : "no"));
            }
            
            GameObject tempScreenGo = (GameObject)Instantiate(Resources.Load(aScreenData.m_ScreenResourcePath));
            tempScreenGo.transform.SetParent(tempLayer, false);
            tempScreenGo.transform.position = new Vector3(ScreenNextPositionX, ScreenNextPositionY, 0f);

            BaseScreen tempScreen = tempScreenGo.GetComponent<BaseScreen>();
            tempScreen.Closed += OnScreenClosed;
            tempScreen.SetScreenData(aScreenData.m_Type, this.m_Layers.GetLayerIndex(aScreenData.m_Layer), aLastScreen);
            tempScreen.SetInfos(aInfosForScreen);
            return tempScreen;
        }

        /// <summary>
        /// Called when a screen is closed.
        /// </summary>
        /// <param name="aResponse">A response.</param>
        private static void OnScreenClosed(ScreenResponse aResponse)
        {
            aResponse.Screen.Closed -= OnScreenClosed;
            DestroyImmediate(aResponse.Screen.gameObject);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Determines whether or not the screen exits.
        /// </summary>
        /// <param name="aScreen">A screen.</param>
        /// <returns>
        /// <c>true</c> if screen is exit, <c>false</c> otherwise.
        /// </returns>
        public bool ScreenExist(EScreen aScreen)
        {
            if(ContainScreen(aScreen))
            {
                return true;
            }

            var tempLayers = m_Layers.GetLayersNames();
            for (int i = 0; i < tempLayers.Length; i++)
            {
                Transform tempLayer = m_ScreenLayerToTransformMap[tempLayers[i]];
                BaseScreen[] tempScreens = tempLayer.GetComponentsInChildren<BaseScreen>();
                for (int j = 0; j < tempScreens.Length; j++)
                {
                    if (tempScreens[j].Screen == aScreen)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines the screen contain in layer on the right side
        /// </summary>
        /// <param name="aScreen"></param>
        /// <returns></returns>
        private bool ContainScreen(EScreen aScreen)
        {
            if (m_Screens.GetScreen(aScreen) != null)
            {
                string tempLayerName = m_Screens.GetScreen(aScreen).m_Layer;
                Transform tempLayer = m_ScreenLayerToTransformMap[tempLayerName];
                BaseScreen[] tempScreens = tempLayer.GetComponentsInChildren<BaseScreen>();
                for (int j = 0; j < tempScreens.Length; j++)
                {
                    if (tempScreens[j].Screen == aScreen)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Attempt to find the first occurrence of a screen omitting the last screen
        /// </summary>
        /// <param name="aScreen"></param>
        /// <returns></returns>
        public BaseScreen GetScreen(EScreen aScreen)
        {
            if (this.m_Screens.GetScreen(aScreen) != null)
            {
                var tempLayerName = m_Screens.GetScreen(aScreen).m_Layer;
                if (tempLayerName != null)
                {
                    var tempLayer = this.m_ScreenLayerToTransformMap[tempLayerName];
                    var tempScreens = tempLayer.GetComponentsInChildren<BaseScreen>();
                    for (int j = 0; j < tempScreens.Length; j++)
                    {
                        if (tempScreens[j].Screen == aScreen)
                        {
                            return tempScreens[j];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets all occurrences of a screen omitting the last screen
        /// </summary>
        /// <param name="aScreen"></param>
        /// <returns></returns>
        public List<BaseScreen> GetScreens(EScreen aScreen)
        {
            List<BaseScreen> tempList = new List<BaseScreen>();
            if (this.m_Screens.GetScreen(aScreen) != null)
            {
                var tempLayerName = m_Screens.GetScreen(aScreen).m_Layer;
                if (tempLayerName != null)
                {
                    var tempLayer = this.m_ScreenLayerToTransformMap[tempLayerName];
                    var tempScreens = tempLayer.GetComponentsInChildren<BaseScreen>();
                    for (int j = 0; j < tempScreens.Length; j++)
                    {
                        if (tempScreens[j].Screen == aScreen)
                        {
                            tempList.Add(tempScreens[j]);
                        }
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Change defauft transition screen alias
        /// </summary>
        public void ChangeDefaultTransitionScreen(EScreen aTransitionScreen)
        {
            m_RefTransitionScreen = aTransitionScreen;
        }

        /// <summary>
        /// Changes the current screen by one specify on param. With specfic infos for next screen.
        /// </summary>
        /// <param name='aNextScreen'>
        /// A next screen.
        /// </param>
        public void ChangeScreen(EScreen aNextScreen, object aInfosForScreen)
        {
            StartCoroutine(WaitSwitchScreen(aNextScreen, true, aInfosForScreen));
        }

        /// <summary>
        /// Changes the current screen by one specify on param.
        /// </summary>
        public void ChangeScreen(EScreen aNextScreen)
        {
            ChangeScreen(aNextScreen, null);
        }

        /// <summary>
        /// Changes the screen with specific infos for the next screen.
        /// </summary>
        /// <param name='aNextScreen'>
        /// A next screen.
        /// </param>
        public void ChangeScreenWitoutTransition(EScreen aNextScreen, object aInfosForScreen)
        {
            StartCoroutine(WaitSwitchScreen(aNextScreen, false, aInfosForScreen));
        }

        /// <summary>
        /// Changes the screen with specific infos for the next screen.
        /// </summary>
        /// <param name='aNextScreen'>
        /// A next screen.
        /// </param>
        public void ChangeScreenWitoutTransition(EScreen aNextScreen)
        {
            ChangeScreenWitoutTransition(aNextScreen, null);
        }

        /// <summary>
        /// Changes the screen handle transition
        /// </summary>
        /// <returns>The switch screen.</returns>
        /// <param name='aNextScreen'>
        /// A next screen.
        /// </param>
        /// <param name="aUseTransition">If set to <c>true</c> transition will be used.</param>
        private IEnumerator WaitSwitchScreen(EScreen aNextScreen, bool aUseTransition, object aInfosForScreen)
        {
            //Check if we already on transition
            while (m_InTransition)
            {
                yield return new WaitForEndOfFrame();
            }

            m_InTransition = true;

            EScreen previusScreen = EScreen.None;
            if (m_CurrentScreen != null)
            {
                previusScreen = m_CurrentScreen.Screen;
            }

            if(OnChangeScreenBegin != null)
                OnChangeScreenBegin(m_CurrentScreen, aNextScreen);

            //Attach new screen.         
            if (aUseTransition)
            {
                m_TransitionScreen = (BaseTransitionScreen) AttachScreen(m_RefTransitionScreen, EScreen.None);
                if (m_TransitionScreen == null)
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        Debug.LogError("ScreenManager::WaitSwitchScreen no transition screen");
                    }
                }
                else
                {
                    //Play transition out, and wait for the animator to notify this screen manager.
                    m_TransitionScreen.PlayTransitionOut();
                    if (OnTransitionOutStart != null)
                    {
                        OnTransitionOutStart(m_TransitionScreen);
                    }

                    while (!m_TransitionScreen.AnimOutIsFinished)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            //create the new screen with screenInfo's
            BaseScreen newScreen = AttachScreen(aNextScreen, EScreen.None, aInfosForScreen);

            yield return new WaitForEndOfFrame();

            //destroy the old one
            if (m_CurrentScreen != null)
            {
                RemoveScreen(m_CurrentScreen);
                yield return new WaitForEndOfFrame();
            }

            m_CurrentScreen = newScreen;

            if (aUseTransition)
            {
                if (m_TransitionScreen == null)
                {
                    if (ApplicationManager.useDebugLog)
                    {
                        Debug.LogError("ScreenManager::WaitSwitchScreen no transition screen");
                    }
                }
                else
                {
                    //play the transition, and wait for the animator to notify me that we are complete
                    m_TransitionScreen.PlayTransitionIn();
                    if (OnTransitionInStart != null)
                    {
                        OnTransitionInStart(m_TransitionScreen);
                    }

                    while (!m_TransitionScreen.AnimInIsFinished)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    //Wait for one frame adn then remove the screen transition
                    yield return new WaitForEndOfFrame();
                    RemoveScreen(m_TransitionScreen);
                }
            }

            if(OnChangeScreenEnd != null)
                OnChangeScreenEnd(previusScreen, m_CurrentScreen);

            //Changing screen as been processed, we can do it again now.
            m_InTransition = false;
        }
    }
}
