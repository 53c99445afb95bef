/*
 * Turns Unity touch input into per-finger TouchInfo records each frame and routes them to
 * listeners, and maps the Escape key to a stack of back-button handlers. Init builds the
 * selection-order lookups and the empty listener tables; these tables must exist before any Attach
 * or Detach call. Activate or Reset then switch touch processing on or off. Each Update records or
 * advances every finger, tags UI under it, raycasts the interactive layer, derives down, up, move
 * and held flags, then picks the highest selection-order hits and raises events, per-order
 * listeners and ClickDetector callbacks. Released records move to m_ReleasedTouchInfo, which
 * carries the last tap time into that finger's next touch.
 */
using System.Collections.Generic;
using System.Linq;
using allalor.screenmanager;
using UnityEngine;
using UnityEngine.EventSystems;

namespace allalor.carcassonne.input
{
    /// <summary>
    /// Runs as a MonoSingleton; its state is prepared in the Init override rather than in the empty
    /// constructor.
    /// </summary>
    public class InputManager : MonoSingleton<InputManager>
    {
        /// <summary>
        /// Back handlers ordered newest first: AddFirst puts each added handler at the head, and
        /// Escape tries them from the head down, so the most recently added or brought-forward
        /// handler gets the first chance to consume the press.
        /// </summary>
        private LinkedList<BackButtonHandler> m_BackButtonHandlers = new LinkedList<BackButtonHandler>();

        /// <summary>
        /// Raised from Update for each tracked touch in the matching state, before the per-order
        /// listener tables; OnHeld fires on every frame the touch stays held, not once.
        /// </summary>
        public event System.Action<TouchInfo> OnDown;
        public event System.Action<TouchInfo> OnUp;
        public event System.Action<TouchInfo> OnMove;
        public event System.Action<TouchInfo> OnHeld;

        private const float DoubleClickDetectionDelay = 0.25f;	// Max time between two taps to consider them a double tap (in sec.)
        private const float HeldTouchDetectionDelay = 0.5f;		// Minimum time being pressed to consider an input as held (in sec.)

        /// <summary>
        /// Layers hit by the per-touch physics raycast in Update; only these colliders become
        /// m_ObjectsHit entries and take part in selection-order ranking.
        /// </summary>
        public LayerMask m_InteractiveObjectLayer;

        /// <summary>
        /// Mask for UI colliders and for the EventSystem hit check in TagTouchUIObject, where a
        /// layer belongs to the mask exactly when OR-ing its bit leaves the mask unchanged.
        /// </summary>
        public LayerMask m_UILayer;
        /// <summary>
        /// Layer number named UI, found in Init; the physics fallback in TagTouchUIObject only
        /// accepts hits on exactly this layer, even when m_UILayer covers more layers.
        /// </summary>
        private int m_UILayerIndex;

        /// <summary>
        /// Added to the origin of every ray cast from a screen point; Reset sets it back to zero,
        /// so any shift must be set again after each Activate.
        /// </summary>
        public Vector3 m_RaycastOffset = Vector3.zero;

        /// <summary>
        /// Live touch records keyed by finger id, not by touch index; after release a record stays
        /// here until the next active pass, so its up events fire before it is moved out.
        /// </summary>
        private Dictionary<int, TouchInfo> m_TouchById = new Dictionary<int, TouchInfo>();
        /// <summary>
        /// Last record of each finger id after release, overwritten on each release; a new touch
        /// with that id copies its last tap time and hit object from here.
        /// </summary>
        private Dictionary<int, TouchInfo> m_ReleasedTouchInfo = new Dictionary<int, TouchInfo>();

        /// <summary>
        /// Set by Update from Input.touchCount and cleared by Reset; IsTouchingScreen() returns it,
        /// so it only reflects frames on which Update ran active and unlocked.
        /// </summary>
        private bool m_TouchingScreen = false;

        /// <summary>
        /// Set to the double-tap window on a new touch when it has run out, and counted down by
        /// frame time at the end of Update.
        /// </summary>
        private float m_DoubleClickTimer = 0.0f;
        /// <summary>
        /// Gates the touch pass in Update; the Escape handling runs whether or not this is set.
        /// </summary>
        private bool m_Active = false;

        /// <summary>
        /// Listener tables per selection order. The single-argument tables take AttachListener
        /// callbacks; the All tables take AttachTriggerAllListener callbacks, which also receive
        /// the ClickDetector that was hit.
        /// </summary>
        private Dictionary<EInputSelectionOrder, System.Action<TouchInfo>> OnTouchUpTriggers;
        private Dictionary<EInputSelectionOrder, System.Action<TouchInfo, ClickDetector>> OnTouchUpAllTriggers;

        private Dictionary<EInputSelectionOrder, System.Action<TouchInfo>> OnTouchMoveTriggers;
        private Dictionary<EInputSelectionOrder, System.Action<TouchInfo, ClickDetector>> OnTouchMoveAllTriggers;

        private Dictionary<EInputSelectionOrder, System.Action<TouchInfo>> OnTouchDownTriggers;
        private Dictionary<EInputSelectionOrder, System.Action<TouchInfo, ClickDetector>> OnTouchDownAllTriggers;

        //CACHES
        private List<GameObject> mHighestOrderObjects = new List<GameObject>();
        private List<ClickDetector> mFoundClickDetectors = new List<ClickDetector>();
        /// <summary>
        /// Enum names and values in the order System.Enum returns them; a position in either list
        /// is treated as a selection-order rank, higher meaning higher priority, and a name index
        /// is used directly as an index into mInputSelectionOrderTypes.
        /// </summary>
        private List<string> mInputSelectionOrderNames;
        private List<EInputSelectionOrder> mInputSelectionOrderTypes;
        /// <summary>
        /// Orders left out of the highest-order pick in GetHigherSelectionOrderObjects; detectors
        /// of these orders still reach the All tables.
        /// </summary>
        private List<EInputSelectionOrder> mBlockedSelectionOrders = new List<EInputSelectionOrder>();

        /// <summary>
        /// While set, Update returns at once, so nothing it does runs until UnlockInput.
        /// </summary>
        private bool m_InputIsLocked;


        public InputManager()
        { }

        /// <summary>
        /// Replaces every listener table with a fresh one holding a null entry for each enum value,
        /// which drops all attached callbacks. The entries must exist because Update and the Attach
        /// and Detach methods read the tables by indexer, which throws for a missing key; a null
        /// entry is valid for Delegate.Combine, which then returns the new callback alone.
        /// </summary>
        public void ClearAllListeners()
        {
            OnTouchUpTriggers = new Dictionary<EInputSelectionOrder, System.Action<TouchInfo>>(EnumComparer.InputOrderEnumComparer);
            OnTouchMoveTriggers = new Dictionary<EInputSelectionOrder, System.Action<TouchInfo>>(EnumComparer.InputOrderEnumComparer);
            OnTouchDownTriggers = new Dictionary<EInputSelectionOrder, System.Action<TouchInfo>>(EnumComparer.InputOrderEnumComparer);
            OnTouchUpAllTriggers = new Dictionary<EInputSelectionOrder, System.Action<TouchInfo, ClickDetector>>();
            OnTouchMoveAllTriggers = new Dictionary<EInputSelectionOrder, System.Action<TouchInfo, ClickDetector>>();
            OnTouchDownAllTriggers = new Dictionary<EInputSelectionOrder, System.Action<TouchInfo, ClickDetector>>();
            System.Enum.GetValues(typeof(EInputSelectionOrder)).Cast<EInputSelectionOrder>().ToList().ForEach(order =>
            {
                OnTouchUpTriggers.Add(order, null);
                OnTouchMoveTriggers.Add(order, null);
                OnTouchDownTriggers.Add(order, null);
                OnTouchUpAllTriggers.Add(order, null);
                OnTouchMoveAllTriggers.Add(order, null);
                OnTouchDownAllTriggers.Add(order, null);
            });
        }

        public bool InputIsLocked
        {
            get { return m_InputIsLocked; }
        }

        /// <summary>
        /// Disables multitouch, activates through Reset, then builds the rank lookups and empty
        /// listener tables; an AttachListener call made before this runs finds the tables still
        /// null.
        /// </summary>
        protected override void Init()
        {
            BlockMultitouch();
            Reset();

            mInputSelectionOrderNames = new List<string>(System.Enum.GetNames(typeof(EInputSelectionOrder)));
            mInputSelectionOrderTypes = System.Enum.GetValues(typeof(EInputSelectionOrder)).OfType<EInputSelectionOrder>().ToList();

            m_TouchById = new Dictionary<int, TouchInfo>();
            mHighestOrderObjects = new List<GameObject>();
            mFoundClickDetectors = new List<ClickDetector>();
            mBlockedSelectionOrders = new List<EInputSelectionOrder>();
            // NameToLayer returns -1 when no layer has that name, in which case the fallback UI
            // check in TagTouchUIObject never matches.
            m_UILayerIndex = LayerMask.NameToLayer("UI");

            ClearAllListeners();
        }

        /// <summary>
        /// Only sets the active flag through Reset, which also clears the touch flag, the
        /// double-tap countdown and the raycast offset; live records in m_TouchById are left in
        /// place.
        /// </summary>
        public void Activate(bool aActivate = true)
        {
            Reset(aActivate);
        }

        /// <summary>
        /// Coroutine wrappers that switch processing on or off and then yield one frame.
        /// </summary>
        public System.Collections.IEnumerator InitManager()
        {
            Activate(true);
            yield return null;
        }

        public System.Collections.IEnumerator UnloadManager()
        {
            Activate(false);
            yield return null;
        }

        /// <summary>
        /// Init calls this with the default argument, leaving the manager active.
        /// </summary>
        public void Reset(bool aActivate = true)
        {
            m_Active = aActivate;
            m_TouchingScreen = false;
            m_DoubleClickTimer = 0.0f;

            m_RaycastOffset = Vector3.zero;
        }

        /// <summary>
        /// Adding the same handler twice puts it in the list twice, and RemoveBackButtonHandler
        /// takes out only its first occurrence.
        /// </summary>
        public void AddBackButtonHandler(BackButtonHandler aBackButtonHandler)
        {
            m_BackButtonHandlers.AddFirst(aBackButtonHandler);
        }

        public void RemoveBackButtonHandler(BackButtonHandler aBackButtonHandler)
        {
            m_BackButtonHandlers.Remove(aBackButtonHandler);
        }

        /// <summary>
        /// Moves the handler to the head by removing its first occurrence and adding it again; this
        /// also works when it was not yet in the list.
        /// </summary>
        public void BringFirstBackButtonHandler(BackButtonHandler aBackButtonHandler)
        {
            RemoveBackButtonHandler(aBackButtonHandler);
            AddBackButtonHandler(aBackButtonHandler);
        }

        /// <summary>
        /// True only when the handler is at the head, meaning it is the first that Escape would
        /// try; false for an empty list.
        /// </summary>
        public bool IsFirst(BackButtonHandler aBackButtonHandler)
        {
            if (m_BackButtonHandlers.Count > 0 && m_BackButtonHandlers.First.Value == aBackButtonHandler)
            {
                return true;
            }

            return false;
        }

        //----------------------------------------------------
        private void Update()
        {
            // The lock check comes first, so a locked manager ignores Escape as well as touches
            // and also stops the double-tap countdown.
            if (m_InputIsLocked)
            {
                return;
            }

            // Process Escape key
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log("InputManager::Update press Escape");
                }

                // No back handling while the screen manager reports a transition. Otherwise a
                // handler is skipped when it is inactive, when its m_Button exists and is not
                // interactable, or when a CanvasGroup on its object is not interactable. The first
                // handler whose OnBackButtonPressed returns true consumes the press; a false
                // return passes it on to the next.
                if (!ScreenManager.Instance.InTransition)
                {
                    //definition du back
                    foreach (BackButtonHandler backButtonHandler in m_BackButtonHandlers)
                    {
                        // A handler without a CanvasGroup counts as interactable.
                        bool backButtonCanvasGroupen = true;
                        CanvasGroup backButtonCanvasGroup = backButtonHandler.gameObject.GetComponent<CanvasGroup>();
                        if (backButtonCanvasGroup != null)
                        {
                            backButtonCanvasGroupen = backButtonCanvasGroup.interactable;
                        }

                        if (backButtonHandler.isActiveAndEnabled)
                        {
                            if ((backButtonHandler.m_Button == null || backButtonHandler.m_Button.interactable) && backButtonCanvasGroupen)
                            {

                                if (backButtonHandler.OnBackButtonPressed())
                                {
                                    if (ApplicationManager.useDebugLog)
                                    {
                                        Debug.Log("InputManager::Update invoke back button methode");
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (m_Active)
            {
                // Without a main camera the whole touch pass is skipped, and the early return also
                // skips the double-tap countdown at the end.
                if (Camera.main == null)
                {
                    return;
                }

                int nbTouch = 0;

                // Updating touch count / touch cache
                if (Input.touchCount > 0)
                {
                    nbTouch = Input.touchCount;
                    m_TouchingScreen = true;
                }
                else
                {
                    m_TouchingScreen = false;
                }

                //We iterate through the new touches
                for (int i = 0; i < nbTouch; ++i)
                {
                    int touchID = 0;

                    bool isNewTouch = false;
                    // fingerId stays the same for a finger across frames while the index i can
                    // change, so records are keyed by fingerId and positions are read by index i.
                    touchID = Input.GetTouch(i).fingerId;

                    //new TOUCH OR TOUCH RELEASED
                    if (!m_TouchById.ContainsKey(touchID))
                    {
                        // A finger id with no live record starts a fresh TouchInfo; if the id was
                        // seen before, the previous tap time and the object last hit carry over,
                        // so the double-tap test below compares against the earlier touch.
                        m_TouchById[touchID] = new TouchInfo(touchID);
                        isNewTouch = true;

                        if (m_ReleasedTouchInfo.ContainsKey(touchID))
                        {
                            m_TouchById[touchID].m_LastTapDownRecorded = m_ReleasedTouchInfo[touchID].m_LastTapDownRecorded;
                            m_TouchById[touchID].m_LastObjectHit = m_ReleasedTouchInfo[touchID].m_ObjectHit.transform == null ? null : m_ReleasedTouchInfo[touchID].m_ObjectHit.transform.gameObject;
                        }
                    }

                    TouchInfo touchInfo = m_TouchById[touchID];

                    // A record still flagged released had its up events fired last frame and has
                    // not been moved out yet; if its finger id shows up again, it is restarted in
                    // place as a new touch.
                    if (touchInfo.m_Released)
                    {
                        isNewTouch = true;
                    }

                    //Process similarly for both new and moving touches
                    if (isNewTouch)
                    {
                        // New touch: start, last and current positions all equal the current point
                        // and the delta is zero, so GetIsMove is false on this first frame.
                        touchInfo.m_IsOverGUI = false;

                        // Set touch position
                        touchInfo.m_ScreenPosStart = GetTouchPos(i);
                        touchInfo.m_ScreenPosLast = touchInfo.m_ScreenPosStart;
                        touchInfo.m_ScreenPosCur = touchInfo.m_ScreenPosStart;
                        touchInfo.m_NGUIUnderInput = GetUIUnderInputPosition(touchInfo.m_ScreenPosCur);
                        touchInfo.m_ScreenPosDelta = Vector3.zero;

                        // Set duration
                        touchInfo.m_TimeTouch = 0.0f;
                        touchInfo.m_ScreenDistanceTraveled = 0.0f;

                        touchInfo.m_Released = false;

                        // Double Click detection
                        touchInfo.m_DoubleTap = (Time.time - touchInfo.m_LastTapDownRecorded) <= DoubleClickDetectionDelay;
                        // Example: a tap at 10.00 s followed by the next down at 10.20 s gives
                        // 0.20, within 0.25, so m_DoubleTap is true; at 10.30 s it would be 0.30
                        // and false. The new time is stored after the comparison, so the next tap
                        // measures from this one.
                        touchInfo.m_LastTapDownRecorded = Time.time;

                        // Restarts the countdown only once the previous one has run out, so rapid
                        // taps do not extend it.
                        if (m_DoubleClickTimer <= 0)
                        {
                            m_DoubleClickTimer = DoubleClickDetectionDelay;
                        }
                    }
                    else
                    {
                        //we here know it's the same touch
                        touchInfo.m_IsOverGUI = false;

                        // Set touch position
                        touchInfo.m_ScreenPosLast = touchInfo.m_ScreenPosCur;
                        // Continuing touch: the previous current point becomes last, the delta is
                        // the new point minus it, and its length is added to the travelled
                        // distance that GetIsHeldDown compares with 90.
                        touchInfo.m_ScreenPosCur = GetTouchPos(i);
                        touchInfo.m_ScreenPosDelta = touchInfo.m_ScreenPosCur - touchInfo.m_ScreenPosLast;

                        // update touch duration
                        touchInfo.m_TimeTouch += Time.deltaTime;
                        touchInfo.m_ScreenDistanceTraveled += touchInfo.m_ScreenPosDelta.magnitude;

                        touchInfo.m_NGUIUnderInput = GetUIUnderInputPosition(touchInfo.m_ScreenPosCur);
                    }

                    // Runs after m_IsOverGUI was reset above, so the flag reflects only this
                    // frame; the index i is passed because TagTouchUIObject reads Input.touches by
                    // index.
                    TagTouchUIObject(Camera.allCameras, touchInfo, isNewTouch, i);

                    Ray ray = Camera.main.ScreenPointToRay(touchInfo.m_ScreenPosCur);

                    ray.origin += m_RaycastOffset;

                    //Detect interactive objects
                    touchInfo.m_ObjectsHitCount = Physics.RaycastNonAlloc(ray, touchInfo.m_ObjectsHit, 10000f, m_InteractiveObjectLayer);

                    // RaycastNonAlloc writes into the record's own m_ObjectsHit buffer and returns
                    // how many entries are valid, which bounds every later loop over it.
                    // m_StartedOn is set only on the touch's first frame, so it keeps naming the
                    // object the touch began on while the finger slides.
                    if (touchInfo.m_ObjectsHitCount > 0)
                    {
                        touchInfo.m_ObjectHit = touchInfo.m_ObjectsHit[0];
                        touchInfo.m_TouchingInteractiveObject = true;

                        if (isNewTouch)
                        {
                            touchInfo.m_StartedOn = touchInfo.m_ObjectHit.transform.gameObject;
                        }
                    }
                    else
                    {
                        touchInfo.m_TouchingInteractiveObject = false;
                    }
                }

                // Second pass over every record, including those whose finger left the screen this
                // frame. The keys are copied first because records are moved out of m_TouchById
                // afterwards. The lambda returns the key of records already released on an earlier
                // frame and null for the rest; those keys go to the ForEach that moves them.
                if (m_TouchById.Count > 0)
                {
                    m_TouchById.Keys.ToList().AsEnumerable().ToList().CreateListNonNull(key =>
                    {
                        TouchInfo touchInfo = m_TouchById[key];

                        if (touchInfo.m_Released)
                        {
                            return key;
                        }

                        // A finger missing from Input.touches is released now; this frame it still
                        // gets its up events, and the next pass moves it out.
                        if (!IsTouchingScreen(touchInfo.m_TouchID))
                        {
                            touchInfo.m_Released = true;
                        }

                        // The flags are set before GetHigherSelectionOrderObjects because that
                        // method reads them to choose which ClickDetector callback to call.
                        // m_WasHeldDown latches once the touch is held and is not cleared here.
                        touchInfo.m_IsHeldDown = GetIsHeldDown(touchInfo);
                        if (touchInfo.m_IsHeldDown)
                        {
                            touchInfo.m_WasHeldDown = true;
                        }
                        touchInfo.m_IsDown = GetIsDown(touchInfo);
                        // Up comes from the release flag, that is from the finger vanishing from
                        // Input.touches, not from an Ended phase.
                        touchInfo.m_IsUp = touchInfo.m_Released;
                        touchInfo.m_IsMove = GetIsMove(touchInfo);

                        GetHigherSelectionOrderObjects(touchInfo);

                        if (touchInfo.m_IsHeldDown && null != OnHeld)
                        {
                            OnHeld(touchInfo);
                        }

                        if (touchInfo.m_IsUp)
                        {
                            // Up goes to the listener of every selection order, not just the
                            // highest order hit. It then goes to the All table entry for each hit
                            // ClickDetector's own order.
                            OnUp.SafeInvoke(touchInfo);
                            List<EInputSelectionOrder> inputOrderList = new List<EInputSelectionOrder>(OnTouchUpTriggers.Keys);
                            for (int i = 0; i < inputOrderList.Count; i++)
                            {
                                if (OnTouchUpTriggers[inputOrderList[i]] != null)
                                {
                                    OnTouchUpTriggers[inputOrderList[i]](touchInfo);
                                }
                            }

                            // ClickDetectorObjects holds every detector hit, including those of
                            // blocked orders, so blocking does not affect All listeners.
                            for (int i = 0; i < touchInfo.ClickDetectorObjects.Count; i++)
                            {
                                if (OnTouchUpAllTriggers.ContainsKey(touchInfo.ClickDetectorObjects[i].SelectionOrder) && OnTouchUpAllTriggers[touchInfo.ClickDetectorObjects[i].SelectionOrder] != null)
                                {
                                    OnTouchUpAllTriggers[touchInfo.ClickDetectorObjects[i].SelectionOrder](touchInfo, touchInfo.ClickDetectorObjects[i]);
                                }
                            }
                        }

                        if (touchInfo.m_IsDown)
                        {
                            // Unlike up and move, down goes only to the listener of the highest
                            // selection order found for this touch. Example: hits of ranks 1 and 3
                            // call only the rank-3 down listener, while an up in the same case
                            // calls the listeners of all ranks.
                            OnDown.SafeInvoke(touchInfo);

                            if (OnTouchDownTriggers[touchInfo.HighestSelectionOrder] != null)
                            {
                                OnTouchDownTriggers[touchInfo.HighestSelectionOrder](touchInfo);
                            }

                            for (int i = 0; i < touchInfo.ClickDetectorObjects.Count; i++)
                            {
                                if (OnTouchDownAllTriggers.ContainsKey(touchInfo.ClickDetectorObjects[i].SelectionOrder) && OnTouchDownAllTriggers[touchInfo.ClickDetectorObjects[i].SelectionOrder] != null)
                                {
                                    OnTouchDownAllTriggers[touchInfo.ClickDetectorObjects[i].SelectionOrder](touchInfo, touchInfo.ClickDetectorObjects[i]);
                                }
                            }
                        }

                        if (touchInfo.m_IsMove)
                        {
                            // Move follows the up pattern: every order's listener, then the All
                            // listeners for each hit detector.
                            OnMove.SafeInvoke(touchInfo);
                            List<EInputSelectionOrder> inputOrderList = new List<EInputSelectionOrder>(OnTouchMoveTriggers.Keys);
                            for (int i = 0; i < inputOrderList.Count; i++)
                            {
                                if (OnTouchMoveTriggers[inputOrderList[i]] != null)
                                {
                                    OnTouchMoveTriggers[inputOrderList[i]](touchInfo);
                                }
                            }

                            for (int i = 0; i < touchInfo.ClickDetectorObjects.Count; i++)
                            {
                                if (OnTouchMoveAllTriggers.ContainsKey(touchInfo.ClickDetectorObjects[i].SelectionOrder) && OnTouchMoveAllTriggers[touchInfo.ClickDetectorObjects[i].SelectionOrder] != null)
                                {
                                    OnTouchMoveAllTriggers[touchInfo.ClickDetectorObjects[i].SelectionOrder](touchInfo, touchInfo.ClickDetectorObjects[i]);
                                }
                            }
                        }

                        return default(int?);
                    }).ForEach(key =>
                    {
                        // Moved records keep their last state, which the next touch of the same
                        // finger id reads for double-tap detection.
                        m_ReleasedTouchInfo[key] = m_TouchById[key];
                        m_TouchById.Remove(key);
                    });
                }
            }

            // Counts down by frame time; it can drop below zero and is then restarted by the next
            // new touch.
            if (m_DoubleClickTimer > 0)
            {
                m_DoubleClickTimer -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Ranks this touch's hits by selection order and keeps those of the highest rank that is
        /// not blocked. A hit's rank is its ClickDetector's SelectionOrder position, or without a
        /// detector its tag's position among the enum names; unknown ranks count as 0. Example:
        /// hits of rank 0, 2, 1, 2 in buffer order leave rank 2 with both rank-2 objects. It then
        /// calls at most one detector callback.
        /// </summary>
        private void GetHigherSelectionOrderObjects(TouchInfo touchInfo)
        {
            int highestSelectionOrderIndexFound = 0;
            mHighestOrderObjects.Clear();
            mFoundClickDetectors.Clear();
            // A new list each call, so lists handed out on earlier frames do not change; the two
            // cache lists are instead cleared and copied out at the end.
            touchInfo.ClickDetectorObjects = new List<ClickDetector>();
            for (int i = 0; i < touchInfo.m_ObjectsHitCount; i++)
            {
                ClickDetector clickDetector = null;
                if (touchInfo.m_ObjectsHit[i].collider)
                {
                    clickDetector = touchInfo.m_ObjectsHit[i].collider.gameObject.GetComponent<ClickDetector>();
                    int currentSelectionOrderIndex = clickDetector ? mInputSelectionOrderTypes.IndexOf(clickDetector.SelectionOrder) : mInputSelectionOrderNames.IndexOf(touchInfo.m_ObjectsHit[i].collider.gameObject.tag);
                    // A -1 from IndexOf, for a missing detector order or an unknown tag, falls
                    // back to rank 0.
                    currentSelectionOrderIndex = currentSelectionOrderIndex == -1 ? 0 : currentSelectionOrderIndex;

                    if (clickDetector != null)
                    {
                        touchInfo.ClickDetectorObjects.Add(clickDetector);
                    }

                    // Blocked ranks are skipped only after the detector was added to
                    // ClickDetectorObjects, so blocking changes only the highest-order pick and
                    // the single detector callback.
                    if (mBlockedSelectionOrders.Contains(mInputSelectionOrderTypes[currentSelectionOrderIndex]))
                    {
                        continue;
                    }

                    if (currentSelectionOrderIndex > highestSelectionOrderIndexFound)
                    {
                        highestSelectionOrderIndexFound = currentSelectionOrderIndex;
                        mHighestOrderObjects.Clear();
                        mFoundClickDetectors.Clear();
                        // When a detector's TargetObject is set, it stands in for the collider's
                        // object.
                        mHighestOrderObjects.Add(clickDetector && clickDetector.TargetObject != null ? clickDetector.TargetObject : touchInfo.m_ObjectsHit[i].collider.gameObject);
                        if (clickDetector)
                        {
                            mFoundClickDetectors.Add(clickDetector);
                        }
                    }
                    else if (currentSelectionOrderIndex == highestSelectionOrderIndexFound)
                    {
                        highestSelectionOrderIndexFound = currentSelectionOrderIndex;
                        mHighestOrderObjects.Add(clickDetector && clickDetector.TargetObject != null ? clickDetector.TargetObject : touchInfo.m_ObjectsHit[i].collider.gameObject);
                        if (clickDetector)
                        {
                            mFoundClickDetectors.Add(clickDetector);
                        }
                    }
                }
            }

            // With no hits, or with all hits blocked, this is the rank-0 value and
            // HighestSelectionOrderObjects is empty.
            touchInfo.HighestSelectionOrder = mInputSelectionOrderTypes[highestSelectionOrderIndexFound];
            touchInfo.HighestSelectionOrderObjects = new List<GameObject>(mHighestOrderObjects);

            // Walks the highest-rank detectors in hit order and calls one callback on the first
            // whose SelectionTriggers flags match a current state, checked as down, then up, then
            // move; the break stops later detectors from being notified. Example: a detector with
            // only OnUp set, on a frame where the touch is down, is skipped and the next detector
            // is tried.
            for (int i = 0, count = mFoundClickDetectors.Count; i < count; i++)
            {
                ClickDetector foundClickDetector = mFoundClickDetectors[i];

                if (touchInfo.m_IsDown && (foundClickDetector.SelectionTriggers & ESelectionTriggerType.OnDown) == ESelectionTriggerType.OnDown)
                {
                    foundClickDetector.OnTouchDown(touchInfo);
                    break;
                }
                if (touchInfo.m_IsUp && (foundClickDetector.SelectionTriggers & ESelectionTriggerType.OnUp) == ESelectionTriggerType.OnUp)
                {
                    foundClickDetector.OnTouchUp(touchInfo);
                    break;
                }
                if (touchInfo.m_IsMove && (foundClickDetector.SelectionTriggers & ESelectionTriggerType.OnMove) == ESelectionTriggerType.OnMove)
                {
                    foundClickDetector.OnTouchMove(touchInfo);
                    break;
                }

            }

        }

        /// <summary>
        /// Returns the object of the first UI-layer collider hit, trying enabled cameras in
        /// Camera.allCameras order, so an earlier camera wins over a later one that also hits; null
        /// when none hits.
        /// </summary>
        private GameObject GetUIUnderInputPosition(Vector3 aPosition)
        {
            Camera[] cams = Camera.allCameras;
            for (int i = 0, count = cams.Length; i < count; ++i)
            {
                Camera cam = cams[i];

                if (!cam.enabled)
                {
                    continue;
                }

                Ray ray = cam.ScreenPointToRay(aPosition);

                ray.origin += m_RaycastOffset;

                RaycastHit hit;

                bool Hit = Physics.Raycast(ray, out hit, 10000000, m_UILayer);

                if (Hit)
                {
                    return hit.transform.gameObject;
                }
            }

            return null;
        }

        //----------------------------------------------------
        // Finds the touch of a finger: a touch's index in Input is not its finger id
        private static bool FindTouch(int aFingerId, out Touch aTouch)
        {
            // Linear scan over this frame's touches; on a miss aTouch is the default Touch and the
            // result is false.
            for (int i = 0; i < Input.touchCount; ++i)
            {
                aTouch = Input.GetTouch(i);
                if (aTouch.fingerId == aFingerId)
                {
                    return true;
                }
            }
            aTouch = default(Touch);
            return false;
        }

        //----------------------------------------------------
        // Checks if the touch is down
        // touchInfo: touch to check
        private bool GetIsDown(TouchInfo touchInfo)
        {
            // A record whose finger is gone can never read as down.
            Touch t;
            if (FindTouch(touchInfo.m_TouchID, out t))
            {
                return (t.phase == TouchPhase.Began);
            }
            return false;
        }

        //----------------------------------------------------
        // Checks if the touch is hold
        // touchInfo: touch to check
        private bool GetIsHeldDown(TouchInfo touchInfo)
        {
            Touch t;
            if (FindTouch(touchInfo.m_TouchID, out t))
            {
                // Example: a finger resting 0.6 s after moving 40 pixels in total is held; after
                // 120 pixels, or within the first 0.5 s, it is not. m_TimeTouch only grows on
                // frames after the first, so the first frame of a touch never counts as held.
                return ((t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) && (touchInfo.m_TimeTouch > HeldTouchDetectionDelay) && (touchInfo.m_ScreenDistanceTraveled < 90f));
            }
            return false;
        }

        //----------------------------------------------------
        // Checks if the touch is up
        // touchInfo: touch to check
        private bool GetIsUp(TouchInfo touchInfo)
        {
            Touch t;
            if (FindTouch(touchInfo.m_TouchID, out t))
            {
                // Reads the Ended phase; Update derives up from the release flag instead.
                return (t.phase == TouchPhase.Ended);
            }
            return false;
        }

        //----------------------------------------------------
        // Checks if the touch is moving
        // touchInfo: touch to check
        private bool GetIsMove(TouchInfo touchInfo)
        {
            Touch t;
            if (FindTouch(touchInfo.m_TouchID, out t))
            {
                // A Moved phase with no position change since the last frame does not count as a
                // move.
                return (t.phase == TouchPhase.Moved && touchInfo.m_ScreenPosDelta != Vector3.zero);
            }

            return false;
        }

        //----------------------------------------------------

        public Vector3 GetTouchPos(int aTouchID = 0)
        {
            // aTouchID here is an index into Input.touches, not a finger id; an index out of range
            // logs an error and gives the zero vector.
            if (Input.touchCount > aTouchID)
            {
                Vector3 result = Input.GetTouch(aTouchID).position;
                return result;
            }
            else
            {
                Debug.LogError("Inputmanager::GetTouchPos(" + aTouchID + ") - Invalid TouchID.");
            }
            return Vector3.zero;
        }

        public TouchInfo GetTouchInfo(int aTouchID = 0)
        {
            // Looks up by finger id in the live records only; a released finger that was already
            // moved out yields null with an error log.
            if (m_TouchById.ContainsKey(aTouchID))
            {
                return m_TouchById[aTouchID];
            }

            Debug.LogError("Inputmanager::GetTouchPos(" + aTouchID + ") - Invalid TouchID.");
            return null;
        }

        public bool IsTouchingScreen(int aTouchID)
        {
            // Checks by finger id against this frame's touches; Update uses this to decide when a
            // touch is released.
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).fingerId == aTouchID)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsTouchingScreen()
        {
            return m_TouchingScreen;
        }

        //----------------------------------------------------
        public void AttachListener(EInputSelectionOrder orderType, ESelectionTriggerType touchType, System.Action<TouchInfo> eventCallback)
        {
            // Only OnUp, OnDown or OnMove on its own matches a case; a combined value such as
            // OnDown | OnUp matches none, and the callback is not attached. Combine appends, so
            // attaching the same callback twice makes it run twice per event.
            switch (touchType)
            {
                case ESelectionTriggerType.OnUp:
                    OnTouchUpTriggers[orderType] = (System.Action<TouchInfo>)System.Delegate.Combine(OnTouchUpTriggers[orderType], eventCallback);
                    break;
                case ESelectionTriggerType.OnDown:
                    OnTouchDownTriggers[orderType] = (System.Action<TouchInfo>)System.Delegate.Combine(OnTouchDownTriggers[orderType], eventCallback);
                    break;
                case ESelectionTriggerType.OnMove:
                    OnTouchMoveTriggers[orderType] = (System.Action<TouchInfo>)System.Delegate.Combine(OnTouchMoveTriggers[orderType], eventCallback);
                    break;
            }
        }

        //----------------------------------------------------
        public void AttachTriggerAllListener(EInputSelectionOrder orderType, ESelectionTriggerType touchType, System.Action<TouchInfo, ClickDetector> eventCallback)
        {
            // Same matching as AttachListener, but into the All tables, which Update calls once
            // per hit ClickDetector whose own SelectionOrder equals this order.
            switch (touchType)
            {
                case ESelectionTriggerType.OnUp:
                    OnTouchUpAllTriggers[orderType] = (System.Action<TouchInfo, ClickDetector>)System.Delegate.Combine(OnTouchUpAllTriggers[orderType], eventCallback);
                    break;
                case ESelectionTriggerType.OnDown:
                    OnTouchDownAllTriggers[orderType] = (System.Action<TouchInfo, ClickDetector>)System.Delegate.Combine(OnTouchDownAllTriggers[orderType], eventCallback);
                    break;
                case ESelectionTriggerType.OnMove:
                    OnTouchMoveAllTriggers[orderType] = (System.Action<TouchInfo, ClickDetector>)System.Delegate.Combine(OnTouchMoveAllTriggers[orderType], eventCallback);
                    break;
            }
        }

        //----------------------------------------------------
        public void DetachListener(EInputSelectionOrder orderType, ESelectionTriggerType touchType, System.Action<TouchInfo> eventCallbackToRemove)
        {
            // Delegate.Remove takes out the last occurrence of the callback, so after a double
            // attach one detach leaves one copy; removing the only callback stores null, which
            // Update skips.
            switch (touchType)
            {
                case ESelectionTriggerType.OnUp:
                    OnTouchUpTriggers[orderType] = (System.Action<TouchInfo>)System.Delegate.Remove(OnTouchUpTriggers[orderType], eventCallbackToRemove);
                    break;
                case ESelectionTriggerType.OnDown:
                    OnTouchDownTriggers[orderType] = (System.Action<TouchInfo>)System.Delegate.Remove(OnTouchDownTriggers[orderType], eventCallbackToRemove);
                    break;
                case ESelectionTriggerType.OnMove:
                    OnTouchMoveTriggers[orderType] = (System.Action<TouchInfo>)System.Delegate.Remove(OnTouchMoveTriggers[orderType], eventCallbackToRemove);
                    break;
            }
        }

        //----------------------------------------------------
        public void DetachAllTriggerListener(EInputSelectionOrder orderType, ESelectionTriggerType touchType, System.Action<TouchInfo, ClickDetector> eventCallbackToRemove)
        {
            // Mirrors DetachListener for the All tables, with the same single-value rule for
            // touchType.
            switch (touchType)
            {
                case ESelectionTriggerType.OnUp:
                    OnTouchUpAllTriggers[orderType] = (System.Action<TouchInfo, ClickDetector>)System.Delegate.Remove(OnTouchUpAllTriggers[orderType], eventCallbackToRemove);
                    break;
                case ESelectionTriggerType.OnDown:
                    OnTouchDownAllTriggers[orderType] = (System.Action<TouchInfo, ClickDetector>)System.Delegate.Remove(OnTouchDownAllTriggers[orderType], eventCallbackToRemove);
                    break;
                case ESelectionTriggerType.OnMove:
                    OnTouchMoveAllTriggers[orderType] = (System.Action<TouchInfo, ClickDetector>)System.Delegate.Remove(OnTouchMoveAllTriggers[orderType], eventCallbackToRemove);
                    break;
            }
        }

        /// <summary>
        /// Blocked orders are left out of the rank pick, and so out of HighestSelectionOrder, the
        /// down listener chosen from it and the single ClickDetector callback; All listeners still
        /// see their detectors.
        /// </summary>
        public void BlockClickDetectionOrder(EInputSelectionOrder aSelectionOrderToBlock)
        {
            mBlockedSelectionOrders.AddUnique(aSelectionOrderToBlock);
        }

        public void BlockClickDetectionOrders(List<EInputSelectionOrder> aSelectionOrdersToBlock)
        {
            mBlockedSelectionOrders.AddRangeUnique(aSelectionOrdersToBlock);
        }

        /// <summary>
        /// Blocks every order, so HighestSelectionOrder stays at the rank-0 value with no objects
        /// until something is unblocked.
        /// </summary>
        public void BlockAllClickDetectionOrders()
        {
            mBlockedSelectionOrders.AddRangeUnique(System.Enum.GetValues(typeof(EInputSelectionOrder)).Cast<EInputSelectionOrder>().ToList());
        }

        public void UnblockClickDetectionOrder(EInputSelectionOrder aSelectionOrderToUnblock)
        {
            mBlockedSelectionOrders.Remove(aSelectionOrderToUnblock);
        }

        public void UnblockClickDetectionOrders(List<EInputSelectionOrder> aSelectionOrdersToUnblock)
        {
            mBlockedSelectionOrders.RemoveRange(aSelectionOrdersToUnblock);
        }

        public void UnblockAllClickDetectionOrders()
        {
            mBlockedSelectionOrders.Clear();
        }

        /// <summary>
        /// Init calls this, so only one touch is reported until UnblockMultitouch is called.
        /// </summary>
        public void BlockMultitouch()
        {
            Input.multiTouchEnabled = false;
        }

        public void UnblockMultitouch()
        {
            Input.multiTouchEnabled = true;
        }

        /// <summary>
        /// Touches that begin and end while input is locked are never recorded, and records from
        /// before the lock stay as they were.
        /// </summary>
        public void LockInput()
        {
            m_InputIsLocked = true;
        }

        public void UnlockInput()
        {
            m_InputIsLocked = false;
        }

        /// <summary>
        /// Raises only the OnUp event, with a new TouchInfo built from the id -2 rather than a
        /// tracked record; order listeners and ClickDetectors are not called.
        /// </summary>
        public void FakeUp()
        {
            if (OnUp != null)
            {
                OnUp(new TouchInfo(-2));
            }
        }

        /// <summary>
        /// Marks the touch as over UI at the first active camera object that yields a UI hit, then
        /// stops. If the EventSystem finds any UI at the touch's index position, the touch counts
        /// as over GUI, and m_UIHit is set when the topmost result is on an m_UILayer layer.
        /// Otherwise a physics ray from the camera must hit the UI-named layer on an object not
        /// tagged IgnoreOverUI. m_HasStartedOverGUI is set only on the touch's first frame.
        /// </summary>
        private void TagTouchUIObject(Camera[] cams, TouchInfo touchInfo, bool isNewTouch, int aIDTouch)
        {
            for (int i = 0; i < cams.Length; ++i)
            {
                Camera cam = cams[i];

                // Checks the camera's GameObject active flag, while GetUIUnderInputPosition checks
                // the Camera component's enabled flag.
                if (!cam.gameObject.activeSelf)
                {
                    continue;
                }

                Vector2 touchPos = (Vector2)Input.mousePosition;

                // With no touch at this index, every camera is skipped and m_IsOverGUI stays
                // false.
                if (Input.touches.Length > aIDTouch)
                {
                    touchPos = Input.touches[aIDTouch].position;
                }
                else
                {
                    continue;
                }

                Ray ray = cam.ScreenPointToRay(touchInfo.m_ScreenPosCur);

                ray.origin += m_RaycastOffset;

                //UI
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                pointerEventData.position = touchPos;
                List<RaycastResult> hits = new List<RaycastResult>();
                // Without a current EventSystem the hit list stays empty and the physics fallback
                // decides.
                if (EventSystem.current != null)
                {
                    EventSystem.current.RaycastAll(pointerEventData, hits);
                }

                if (hits.Count > 0)
                {
                    if (hits.Count > 0)
                    {
                        //All UI object are on UI Layer
                        if ((m_UILayer | (1 << hits[0].gameObject.layer)) == m_UILayer)
                        {
                            // Example: with m_UILayer covering only layer 5, a hit on layer 5 ORs
                            // in a bit already set and keeps the mask equal. A hit on layer 8 adds
                            // a new bit and fails, leaving m_UIHit unchanged even though the touch
                            // still counts as over GUI.
                            touchInfo.m_UIHit = hits[0].gameObject;
                        }
                    }
                }

                else
                {
                    RaycastHit hit = new RaycastHit();
                    bool Hit = Physics.Raycast(ray, out hit, 10000.0f, m_UILayer);

                    if (!Hit)
                    {
                        continue;
                    }

                    // The layer mask alone would accept any layer in m_UILayer; this narrows the
                    // fallback to the UI-named layer.
                    if (hit.collider.gameObject.layer != m_UILayerIndex)
                    {
                        continue;
                    }

                    if (hit.transform.gameObject.tag == "IgnoreOverUI")
                    {
                        continue;
                    }

                    touchInfo.m_UIHit = hit.transform.gameObject;
                }

                if (isNewTouch)
                {
                    touchInfo.m_HasStartedOverGUI = true;
                }

                touchInfo.m_IsOverGUI = true;
                break;
            }
        }

        /// <summary>
        /// Reports whether the EventSystem finds any UI element at the position of the touch with
        /// index aIDTouch. The index must name a current touch, and a current EventSystem must
        /// exist.
        /// </summary>
        private bool IsPointerOverUIObject(int aIDTouch)
        {
            Vector2 touchPos = (Vector2)Input.mousePosition;
            touchPos = Input.touches[aIDTouch].position;
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = touchPos;
            List<RaycastResult> hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, hits);
            return hits.Count > 0;
        }
    }
}
