#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Allalor.Igloo.CheatManager.Unity;

namespace Allalor.Igloo.CheatManager {
    public class DisplayUGui : MonoBehaviour, IDisplayCheat {
        [System.Serializable]
        public struct CheatConsolePlatformSettings
        {
            [SerializeField]
            public RuntimePlatform m_RuntimePlatform;
            public float m_ZoomFactor;

            [Space(5)]
            [Header("Values are in Screen Percentage")]
            public Vector2 m_InitialPosition;
            //Percentage
            public float m_CheatConsoleWidth;
            public float m_CheatConsoleHeight;
            //
        }

        public enum ESelectionState {
            EselectionPrevious,
            EselectionNext,
            EselectionRefresh,
            EselectionWindow,
            EselectionClose,
            EselectionResize,
            EselectionCheat,
            EselectionCount,
        }

        static float s_ZoomFactor = 1;   //[0;1] defaut 1, 0 -> min , 1 -> max size
        static float s_CheatConsoleHeight = 1;  //In screenPercentage
        static float s_CheatConsoleWidth = 0.8f;  //In screenPercentage
        static Vector2 s_ConsoleAnchor = Vector2.zero; //In screenPercentage

        public List<CheatConsolePlatformSettings> m_CheatConsolePlatformSettings;
        public float m_ConsoleTransparency = 0.4f;

        const float SECTION_LABEL_SIZE = 30;
        const float MISC_LABEL_SIZE = 10;
        const float RESIZE_BUTTON_SIZE = 50;
        readonly float m_SeparatorHeight = Screen.height * 0.01f;
        readonly float m_CheatDisplayHeight = Screen.height * 0.1f;

        static bool s_IsInitalized;
        readonly Dictionary<string, List<CheatManager.MethodCheat>> m_CatMethods = new Dictionary<string, List<CheatManager.MethodCheat>>();
        //Contain all the cheat accesible in this build
        readonly List<string> m_Category = new List<string>();
        //Contains all cheats method we need to validate before displaying
        List<CheatManager.CategoryCheat> m_CategoryValidation = new List<CheatManager.CategoryCheat>();
        //Rendering related objects
        GameObject m_MainParent;
        Transform m_Canvas;
        Sprite m_MainSprite;
        Material m_MainMaterial;
        Text m_SectionNameLabel;
        RectTransform m_GuideRect;
        ScrollRect m_ScrollRect;
        RectTransform m_ContentRect;

        readonly List<RectTransform> m_CheatSeparatorUsed = new List<RectTransform>();
        readonly List<CheatLineDisplayUGui> m_CheatLineDisplayUsed = new List<CheatLineDisplayUGui>();

        float m_BottomOffset;
        RectTransform[] m_ConsoleComponentTransform;
        Image m_SelectionImage;
        RectTransform m_SelectionImageRectTransform;
        Color m_SelectedColor;
        Color m_IdleColor;
        int m_CurrentSectionIndex = -1;
        RectTransform m_KeyboardAnchorRectTransform;

        //Use this only as a pool
        List<CheatLineDisplayUGui> m_CheatLineDisplayPool;
        List<RectTransform> m_CheatSeparatorPool;

        public void SetContent(List<CheatManager.MethodCheat> aMethodes) {
            //Grouping the cheats by categories
            foreach (CheatManager.MethodCheat method in aMethodes) {
                string categoryName = method.m_Cheat.Category;

                //Label category
                if (!m_Category.Contains(categoryName)) {
                    m_Category.Add(categoryName);
                }

                //List of methods
                if (!m_CatMethods.ContainsKey(categoryName)) {
                    m_CatMethods.Add(categoryName, new List<CheatManager.MethodCheat>());
                }

                m_CatMethods[categoryName].Add(method);
            }

            //Sort all cheat lines
            m_Category.Sort();

            int maxPoolSize = 0;
            foreach (List<CheatManager.MethodCheat> methods in m_CatMethods.Values) {
                methods.Sort(CompareMethod);

                if (maxPoolSize < methods.Count) {
                    maxPoolSize = methods.Count;
                }
            }

            //*******************************
            //Create Cheat Console UI elements and Pool

            if (!s_IsInitalized) {
                SetSizeSettings();
                s_IsInitalized = true;
            }

            m_ConsoleComponentTransform = new RectTransform[(int)ESelectionState.EselectionCount];
            CreateCheatConsoleBaseUi();
            CreateCheatLineDisplayPool(maxPoolSize);

            OnSectionChangePressed(1);
        }

        public void SetCategories(List<CheatManager.CategoryCheat> aCategories) {
            m_CategoryValidation = aCategories;
        }

        public void HideContent() {
            m_MainParent.SetActive(false);
            Destroy(m_MainParent);
            if (m_SelectionImage != null && m_SelectionImage.sprite != null) {
                Destroy(m_SelectionImage.sprite.texture);
                Destroy(m_SelectionImage.sprite);
            }
            Destroy(m_MainSprite.texture);
            Destroy(m_MainSprite);
            Destroy(m_MainMaterial);
        }

        public void ShowContent() {
            m_MainParent.SetActive(true);
        }

        //Zoom factor is linear
        //Size is in Screen % where width range from (0; 1) and height range (0; 1)
        void SetSizeSettings() {
            for (int i = 0; i < m_CheatConsolePlatformSettings.Count; ++i) {
                if (m_CheatConsolePlatformSettings[i].m_RuntimePlatform == Application.platform) {
                    s_ZoomFactor = m_CheatConsolePlatformSettings[i].m_ZoomFactor;
                    s_CheatConsoleHeight = m_CheatConsolePlatformSettings[i].m_CheatConsoleHeight;
                    s_CheatConsoleWidth = m_CheatConsolePlatformSettings[i].m_CheatConsoleWidth;
                    s_ConsoleAnchor = m_CheatConsolePlatformSettings[i].m_InitialPosition;
                    break;
                }
            }
        }

        void CreateCheatConsoleBaseUi() {
            Texture2D mainTexture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            mainTexture2D.SetPixels(0, 0, 1, 1, new[] { new Color(1, 1, 1, m_ConsoleTransparency) });
            mainTexture2D.Apply();

            //Create the sprite and material for GUI
            m_MainSprite = Sprite.Create(mainTexture2D, new Rect(0, 0, 1, 1), Vector2.zero);
            m_MainMaterial = new Material(Shader.Find("UI/Default"));

            //Create main canvas for the game
            m_MainParent = UGuiFactory.CreateBaseCanvas("CheatConsole", 32767); //32767 is the max layer depth atm
            m_Canvas = m_MainParent.transform.GetChild(0);

            GameObject consoleBgTransform = new GameObject("ConsoleBg");
            m_GuideRect = consoleBgTransform.AddComponent<RectTransform>();
            m_GuideRect.SetParent(m_Canvas.transform);
            UGuiFactory.SnapToAnchorBounds(m_GuideRect, new Vector2(s_ConsoleAnchor.x, 1 - s_ConsoleAnchor.y - s_CheatConsoleHeight),
                               new Vector2(s_ConsoleAnchor.x + s_CheatConsoleWidth, 1 - s_ConsoleAnchor.y));

            CreateTopHud(m_GuideRect);
            CreateCheatScrollView(m_GuideRect);
            CreateSelectedImage(m_GuideRect);

            m_MainParent.SetActive(false);

            //this is only to position keyboard
            GameObject keyboardAnchorTransform = new GameObject("KeyboardAnchor");
            m_KeyboardAnchorRectTransform = keyboardAnchorTransform.AddComponent<RectTransform>();
            m_KeyboardAnchorRectTransform.SetParent(m_Canvas);
            UGuiFactory.SnapToAnchorBounds(m_KeyboardAnchorRectTransform, new Vector2(0, 0), new Vector2(1, 1));

            //Where the cheat contents are,
            //Should always be setup before each cheat is created since it will setbottomOffseg to zero.
            m_ContentRect.sizeDelta = new Vector2(0, -m_BottomOffset);
        }

        void CreateTopHud(RectTransform aParentTransform) {
            //Background of the top hud
            Image sectionBg = UGuiFactory.CreateImage2D("SectionBg", m_Canvas, m_MainSprite, m_MainMaterial);
            RectTransform tSectionBgRectTransform = sectionBg.GetComponent<RectTransform>();
            tSectionBgRectTransform.SetParent(aParentTransform);
            UGuiFactory.SnapToAnchorBounds(tSectionBgRectTransform, new Vector2(0, .9f), new Vector2(1, 1));
            sectionBg.color = new Color(0.6f, 0.6f, 0.6f, 1);

            //Previous
            Button prevButton = UGuiFactory.CreateButtonWithLabel("PreviousSectionButton", "←", (int)(SECTION_LABEL_SIZE * s_ZoomFactor), tSectionBgRectTransform, m_MainSprite, m_MainMaterial);
            RectTransform tPrevRectTransform = prevButton.GetComponent<RectTransform>();
            tPrevRectTransform.SetParent(tSectionBgRectTransform);
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0, 0), new Vector2(0.2f, 1));
            prevButton.onClick.AddListener(() => {
                OnSectionChangePressed(-1);
            });
            m_ConsoleComponentTransform[(int)ESelectionState.EselectionPrevious] = tPrevRectTransform;

            //Next
            Button nextButton = UGuiFactory.CreateButtonWithLabel("NextSectionButton", "→", (int)(SECTION_LABEL_SIZE * s_ZoomFactor), tSectionBgRectTransform, m_MainSprite, m_MainMaterial);
            tPrevRectTransform = nextButton.GetComponent<RectTransform>();
            tPrevRectTransform.SetParent(tSectionBgRectTransform);
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0.5f, 0), new Vector2(0.7f, 1));
            nextButton.onClick.AddListener(() => {
                OnSectionChangePressed(1);
            });
            m_ConsoleComponentTransform[(int)ESelectionState.EselectionNext] = tPrevRectTransform;

            //Close
            Button closeButton = UGuiFactory.CreateButtonWithLabel("CloseButton", "X", (int)(SECTION_LABEL_SIZE * s_ZoomFactor), tSectionBgRectTransform, m_MainSprite, m_MainMaterial);
            ColorBlock colors = closeButton.colors;
            colors.normalColor = Color.red;
            closeButton.colors = colors;
            tPrevRectTransform = closeButton.GetComponent<RectTransform>();
            tPrevRectTransform.SetParent(tSectionBgRectTransform);
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0.9f, 0), new Vector2(1, 1));
            closeButton.onClick.AddListener(() => {
                CheatManager.Instance.HideCheats();
            });
            m_ConsoleComponentTransform[(int)ESelectionState.EselectionClose] = tPrevRectTransform;

            //Refresh
            Button refreshButton = UGuiFactory.CreateButtonWithLabel("RefreshButton", "Refresh", (int)(SECTION_LABEL_SIZE * s_ZoomFactor), tSectionBgRectTransform, m_MainSprite, m_MainMaterial);
            colors = refreshButton.colors;
            colors.normalColor = Color.yellow;
            refreshButton.colors = colors;
            tPrevRectTransform = refreshButton.GetComponent<RectTransform>();
            tPrevRectTransform.SetParent(tSectionBgRectTransform);
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0.7f, 0), new Vector2(0.8f, 1));
            refreshButton.onClick.AddListener(UpdateSectionPage);
            m_ConsoleComponentTransform[(int)ESelectionState.EselectionRefresh] = tPrevRectTransform;

            //Section label
            m_SectionNameLabel = UGuiFactory.CreateLabel("SectionNameLabel", "Cheats", (int)(SECTION_LABEL_SIZE * s_ZoomFactor), tSectionBgRectTransform);
            tPrevRectTransform = m_SectionNameLabel.GetComponent<RectTransform>();
            //position in our base position
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0.2f, 0), new Vector2(0.5f, 1));

            //Move Handler
            UGuiFactory.SimpleDraggable simpleDragger = UGuiFactory.CreateSimpleDraggable("Repositioner", m_Canvas, m_MainSprite, m_MainMaterial);
            tPrevRectTransform = simpleDragger.GetComponent<RectTransform>();
            tPrevRectTransform.SetParent(tSectionBgRectTransform);
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0.8f, 0), new Vector2(0.9f, 1));
            simpleDragger.color = Color.green;
            simpleDragger.m_OnDeltaPositionChanged = OnRepositionWindow;
            m_ConsoleComponentTransform[(int)ESelectionState.EselectionWindow] = tPrevRectTransform;

            //Move label
            Text moveLabel = UGuiFactory.CreateLabel("MoveWindowLabel", "Move\nWindow", (int)(MISC_LABEL_SIZE * s_ZoomFactor), tPrevRectTransform);
            tPrevRectTransform = moveLabel.GetComponent<RectTransform>();
            //Position in our base position
            UGuiFactory.SnapToAnchorBounds(tPrevRectTransform, new Vector2(0, 0), new Vector2(1, 1));
        }

        void CreateCheatScrollView(RectTransform aParentTransform) {
            m_ScrollRect = UGuiFactory.CreateScrollView("CheatScrollView", m_MainSprite, m_MainMaterial, aParentTransform, false, true);
            m_ScrollRect.horizontal = false;
            m_ScrollRect.movementType = ScrollRect.MovementType.Clamped;
            m_ScrollRect.scrollSensitivity = 80f;
            RectTransform tTransformScroll = m_ScrollRect.GetComponent<RectTransform>();
            tTransformScroll.anchorMin = new Vector2(0, 0);
            tTransformScroll.anchorMax = new Vector2(1, 0.9f);
            tTransformScroll.offsetMin = Vector2.zero;
            tTransformScroll.offsetMax = Vector2.zero;
            m_ContentRect = tTransformScroll.FindChildByNameExt("Content").GetComponent<RectTransform>();

            //Resizer
            UGuiFactory.SimpleDraggable simpleDragger = UGuiFactory.CreateSimpleDraggable("Resizer", m_Canvas, m_MainSprite, m_MainMaterial);
            RectTransform tTransformDragger = simpleDragger.GetComponent<RectTransform>();
            tTransformDragger.SetParent(aParentTransform);
            tTransformDragger.anchorMin = new Vector2(1, 0);
            tTransformDragger.anchorMax = new Vector2(1, 0);
            tTransformDragger.anchoredPosition = new Vector3(25, 25);
            tTransformDragger.sizeDelta = new Vector2(RESIZE_BUTTON_SIZE, RESIZE_BUTTON_SIZE);
            simpleDragger.color = Color.green;
            simpleDragger.m_OnDeltaPositionChanged = OnResizeWindow;
            m_ConsoleComponentTransform[(int)ESelectionState.EselectionResize] = tTransformDragger;

            //Move label
            Text moveLabel = UGuiFactory.CreateLabel("SectionNameLabel", "Resize\nWindow", 10, tTransformDragger);
            UGuiFactory.SnapToAnchorBounds(moveLabel.rectTransform, new Vector2(0, 0), new Vector2(1, 1));
        }

        void CreateSelectedImage(RectTransform aParentTransform) {
            if (GetComponent<CheatControllerInput>() == null)
                return;

            int textureSize = 16;

            //This is only to create a square texture
            int slicedBorder = (int)(textureSize / 3f * s_ZoomFactor);
            slicedBorder = Mathf.Max(1, slicedBorder);
            Color[] colorMap = new Color[textureSize * textureSize];
            Color c = new Color(1, 1, 1, 0.4f);

            Texture2D selectionTexture = new Texture2D(textureSize, textureSize, TextureFormat.ARGB32, false);
            for (int x = 0; x < textureSize; x++) {
                for (int y = 0; y < textureSize; y++) {
                    c.a = (x > slicedBorder - 1 && x < textureSize - slicedBorder) && (y > slicedBorder - 1 && y < textureSize - slicedBorder) ? 0 : 1;
                    colorMap[textureSize * x + y] = c;
                }
            }

            selectionTexture.SetPixels(0, 0, textureSize, textureSize, colorMap);
            selectionTexture.Apply();
            slicedBorder += 1; //This is to fix alteration on sharpness from sliced borders.
            Sprite selectionSprite = Sprite.Create(selectionTexture, new Rect(0, 0, textureSize, textureSize), Vector2.zero, 100, 0, SpriteMeshType.FullRect, new Vector4(slicedBorder, slicedBorder, slicedBorder, slicedBorder));
            m_SelectionImage = UGuiFactory.CreateImage2D("Selection", m_Canvas, selectionSprite, m_MainMaterial);
            m_SelectionImage.type = Image.Type.Sliced;
            m_SelectionImageRectTransform = m_SelectionImage.GetComponent<RectTransform>();
            m_SelectionImageRectTransform.SetParent(aParentTransform);
            m_SelectedColor = new Color(1, 0, 0, 1);
            m_IdleColor = new Color(0.5f, 0, 0, 1);
            m_SelectionImage.color = m_IdleColor;
            RepositionSelectionImage(ESelectionState.EselectionPrevious, 0);
        }

        //Position is in percentage vs screen size
        public void OnResizeWindow(Vector2 aDeltaResize) {
            s_CheatConsoleWidth -= aDeltaResize.x / Screen.width;
            s_CheatConsoleWidth = Mathf.Clamp(s_CheatConsoleWidth, .05f, 1 - s_ConsoleAnchor.x);
            s_CheatConsoleHeight += aDeltaResize.y / Screen.height;
            s_CheatConsoleHeight = Mathf.Clamp(s_CheatConsoleHeight, .05f, 1 - s_ConsoleAnchor.y);

            UGuiFactory.SnapToAnchorBounds(m_GuideRect, new Vector2(s_ConsoleAnchor.x, 1 - s_ConsoleAnchor.y - s_CheatConsoleHeight),
                new Vector2(s_ConsoleAnchor.x + s_CheatConsoleWidth, 1 - s_ConsoleAnchor.y));
        }

        //Position is in percentage vs screen size
        public void OnRepositionWindow(Vector2 aDeltaReposition) {
            s_ConsoleAnchor.x -= aDeltaReposition.x / Screen.width;
            s_ConsoleAnchor.x = Mathf.Clamp(s_ConsoleAnchor.x, 0f, 1 - s_CheatConsoleWidth);
            s_ConsoleAnchor.y += aDeltaReposition.y / Screen.height;
            s_ConsoleAnchor.y = Mathf.Clamp(s_ConsoleAnchor.y, 0f, 1 - s_CheatConsoleHeight);

            UGuiFactory.SnapToAnchorBounds(m_GuideRect, new Vector2(s_ConsoleAnchor.x, 1 - s_ConsoleAnchor.y - s_CheatConsoleHeight),
                new Vector2(s_ConsoleAnchor.x + s_CheatConsoleWidth, 1 - s_ConsoleAnchor.y));
        }

        public void OnSectionChangePressed(int aDirection) {
            if (m_Category.Count == 0)
                return;

            int tPreviousSectionIndexBackup = m_CurrentSectionIndex;
            int tTries = 0;
            do {
                m_CurrentSectionIndex += aDirection;
                if (m_CurrentSectionIndex >= m_Category.Count) {
                    m_CurrentSectionIndex = 0;
                } else if (m_CurrentSectionIndex < 0) {
                    m_CurrentSectionIndex = m_Category.Count - 1;
                }
            } while (!ShowCategory(m_Category[m_CurrentSectionIndex]) && ++tTries < m_Category.Count);

            if (tPreviousSectionIndexBackup != m_CurrentSectionIndex) {
                UpdateSectionPage();
            }

            RepositionScrollRect(0);
        }

        public void UpdateSectionPage() {
            //Always default to zero
            HidePool();
            m_SectionNameLabel.text = m_Category[m_CurrentSectionIndex];
            for (int i = 0; i < m_CatMethods[m_Category[m_CurrentSectionIndex]].Count; ++i) {
                CheatManager.MethodCheat tMethodCheat = m_CatMethods[m_Category[m_CurrentSectionIndex]][i];
                CheatLineDisplayUGui tCheatLineDisplay;

                if (tMethodCheat.m_Cheat.GetType() == typeof(CheatKeyCodeAttribute)) {
                    tCheatLineDisplay = GetCheatLineDisplayFromPool();
                    tCheatLineDisplay.CreateShortcutCheatLineDisplay(tMethodCheat);
                    PlaceNextCheatEntry(tCheatLineDisplay.m_Parent.GetComponent<RectTransform>(), m_CheatDisplayHeight);
                    //if key cheat, no need for ok button
                } else {
                    tCheatLineDisplay = GetCheatLineDisplayFromPool();
                    if (tMethodCheat.IsPropertyCheat) {
                        ParameterInfo[] tArgs = tMethodCheat.m_Set.GetParameters();
                        tCheatLineDisplay.CreatePropertyDisplay(tMethodCheat, tArgs[0].ParameterType);
                    } else {
                        tCheatLineDisplay.CreateButtonCheatLineDisplay(tMethodCheat);
                    }
                    tCheatLineDisplay.m_OkButton.onClick.AddListener(() => {
                        OnCheatButtonPressed(tCheatLineDisplay, tMethodCheat);
                    });
                    PlaceNextCheatEntry(tCheatLineDisplay.m_Parent.GetComponent<RectTransform>(), m_CheatDisplayHeight);

                    if (!tMethodCheat.IsPropertyCheat) {
                        //Create argument display
                        HandleCheatArguments(tCheatLineDisplay, tMethodCheat);
                    }
                }

                m_CheatSeparatorUsed.Add(GetSeparatorFromPool());
                PlaceNextCheatEntry(m_CheatSeparatorUsed[m_CheatSeparatorUsed.Count - 1], m_SeparatorHeight);
                m_CheatSeparatorUsed[i].gameObject.SetActive(true);
            }
            m_ContentRect.sizeDelta = new Vector2(0, -m_BottomOffset);
        }

        bool ShowCategory(string aCategory) {
            foreach (CheatManager.CategoryCheat cat in m_CategoryValidation) {
                if (cat.m_Category.Name == aCategory) {
                    return (bool)cat.m_Validation.Invoke(null, null);
                }
            }
            return true;
        }
        
        void HandleCheatArguments(CheatLineDisplayUGui aParentDisplay, CheatManager.MethodCheat aMethodCheat) {
            ParameterInfo[] tArgs = aMethodCheat.m_Set.GetParameters();
            for (int i = 0; i < tArgs.Length; ++i) {
                CheatLineDisplayUGui tNewCheatLineDisplay = GetCheatLineDisplayFromPool();
                //This line needs to be active in order to resize UGUI element properly.
                tNewCheatLineDisplay.m_Parent.gameObject.SetActive(true);
                PlaceNextCheatEntry(tNewCheatLineDisplay.m_Parent.GetComponent<RectTransform>(), m_CheatDisplayHeight);

                aParentDisplay.m_LinkedCheatLineDisplay.Add(tNewCheatLineDisplay);
                tNewCheatLineDisplay.CreateArgumentsDisplay(aMethodCheat, tArgs[i].ParameterType, tArgs[i].Name, i);
            }
        }

        //Generic dispatch upon user input in console
        void OnCheatButtonPressed(CheatLineDisplayUGui aCheatLineDisplayLine, CheatManager.MethodCheat aMethodCheat) {
            object[] tParamValues = aMethodCheat.m_ParameterValue;
            ParameterInfo[] tArgs = aMethodCheat.m_Set.GetParameters();
            //Set values
            if (aMethodCheat.IsPropertyCheat) {
                tParamValues[0] = aCheatLineDisplayLine.FetchArgument(aMethodCheat);
            } else {
                if (tArgs.Length > 0) {
                    for (int i = 0; i < tArgs.Length; ++i) {
                        tParamValues[i] = aCheatLineDisplayLine.m_LinkedCheatLineDisplay[i].FetchArgument(aMethodCheat);
                    }
                }
            }
            aMethodCheat.m_Set.Invoke(null, tParamValues);
        }

        RectTransform CreateCheatEntryBackground(Color aColor, string aName) {
            Image tSeparator = UGuiFactory.CreateImage2D(aName, m_ContentRect, m_MainSprite, m_MainMaterial);
            tSeparator.color = aColor;
            return tSeparator.GetComponent<RectTransform>();
        }

        void PlaceNextCheatEntry(RectTransform aRect, float aSize) {
            //All our content goes in here and grow bottom wise!
            aRect.anchorMin = new Vector2(0, 1);
            aRect.anchorMax = new Vector2(1, 1);
            aRect.anchoredPosition = new Vector3(0, m_BottomOffset - (aSize * s_ZoomFactor) / 2f);
            aRect.sizeDelta = new Vector2(0, aSize * s_ZoomFactor);
            m_BottomOffset -= (aSize * s_ZoomFactor);
        }

        //For sorting
        private static int CompareMethod(CheatManager.MethodCheat aX, CheatManager.MethodCheat aY) {
            int tTemp = aX.m_Cheat.Order.CompareTo(aY.m_Cheat.Order);
            return (tTemp) != 0 ? (tTemp) : aX.m_Cheat.Title.CompareTo(aY.m_Cheat.Title);
        }

        public CheatLineDisplayUGui GetCheatLineDisplay(int aIndex) {
            if (aIndex < 0 || aIndex >= m_CheatLineDisplayUsed.Count)
                return null;
            return m_CheatLineDisplayUsed[aIndex];
        }

        public int GetCheatLineDisplayCount() {
            return m_CheatLineDisplayUsed.Count;
        }

        public void RepositionScrollRect(int aSelectedLine) {
            CheatLineDisplayUGui tSelectLine = m_CheatLineDisplayUsed[aSelectedLine];
            RectTransform tSelectLineTransform = tSelectLine.m_BackGround.rectTransform;

            //Up
            if (m_ContentRect.anchoredPosition.y >= (-tSelectLineTransform.anchoredPosition.y - m_CheatDisplayHeight * s_ZoomFactor / 2f)) {
                float tValue = (-tSelectLineTransform.anchoredPosition.y - m_CheatDisplayHeight * s_ZoomFactor / 2f);
                m_ContentRect.anchoredPosition = new Vector2(0, tValue);
            }
            //Down
            else if ((m_ContentRect.anchoredPosition.y + s_CheatConsoleHeight * 0.9f * Screen.height) <= (-tSelectLineTransform.anchoredPosition.y + m_CheatDisplayHeight * s_ZoomFactor / 2f)) {
                float tValue = ((-tSelectLineTransform.anchoredPosition.y + m_CheatDisplayHeight * s_ZoomFactor / 2f) - s_CheatConsoleHeight * 0.9f * Screen.height);
                m_ContentRect.anchoredPosition = new Vector2(0, tValue);
            }
        }

        public void RevertSelectionColor() {
            m_SelectionImage.color = m_IdleColor;
        }

        public void ToggleSelectionColor(bool aIsSelected) {
            m_SelectionImage.color = aIsSelected ? m_SelectedColor : m_IdleColor;
        }

        public void RepositionSelectionImage(ESelectionState aHoveringState, int aSelectedLine) {
            m_SelectionImage.enabled = true;
            RectTransform tSelectedTransform = aHoveringState != ESelectionState.EselectionCheat ?
                                                    m_ConsoleComponentTransform[(int)aHoveringState] :
                                                    m_CheatLineDisplayUsed[aSelectedLine].GetComponentToHighlight();

            m_SelectionImageRectTransform.SetParent(tSelectedTransform);
            UGuiFactory.SnapToAnchorBounds(m_SelectionImageRectTransform, new Vector2(0, 0), new Vector2(1, 1));
        }

        public void AttachKeyboardToConsole(RectTransform aRectTransform) {
            if (aRectTransform) {
                aRectTransform.SetParent(m_KeyboardAnchorRectTransform);
                aRectTransform.anchoredPosition = Vector2.zero;
            }
        }

        //-----------------------------------------------------------------------------------
        //Separator
        RectTransform GetSeparatorFromPool() {
            if (m_CheatSeparatorPool.Count == 0) {
                m_CheatSeparatorPool.Add(CreateCheatEntryBackground(Color.black, "Separator"));
            }
            RectTransform tLastSeparator = m_CheatSeparatorPool[m_CheatSeparatorPool.Count - 1];
            m_CheatSeparatorPool.RemoveAt(m_CheatSeparatorPool.Count - 1);
            return tLastSeparator;
        }

        void PoolCheatSeparator(RectTransform aSeparator) {
            aSeparator.gameObject.SetActive(false);
            m_CheatSeparatorPool.Add(aSeparator);
        }

        //-----------------------------------------------------------------------------------
        //Display

        CheatLineDisplayUGui GetCheatLineDisplayFromPool() {
            if (m_CheatLineDisplayPool.Count == 0) {
                m_CheatLineDisplayPool.Add(new CheatLineDisplayUGui(m_ContentRect, s_ZoomFactor, m_MainSprite, m_MainMaterial));
            }

            var tLastDisplay = m_CheatLineDisplayPool[m_CheatLineDisplayPool.Count - 1];
            m_CheatLineDisplayPool.RemoveAt(m_CheatLineDisplayPool.Count - 1);
            m_CheatLineDisplayUsed.Add(tLastDisplay);
            return tLastDisplay;
        }

        void PoolCheatLineDisplay(CheatLineDisplayUGui aCheatLineDisplay) {
            aCheatLineDisplay.HideCheatLineDisplay();
            m_CheatLineDisplayPool.Add(aCheatLineDisplay);
        }

        void CreateCheatLineDisplayPool(int aPoolSize) {
            m_CheatLineDisplayPool = new List<CheatLineDisplayUGui>(aPoolSize);
            m_CheatSeparatorPool = new List<RectTransform>(aPoolSize);
            for (int i = 0; i < aPoolSize; ++i) {
                m_CheatLineDisplayPool.Add(new CheatLineDisplayUGui(m_ContentRect, s_ZoomFactor, m_MainSprite, m_MainMaterial));
                m_CheatLineDisplayPool[i].m_Parent.SetActive(false);
                m_CheatSeparatorPool.Add(CreateCheatEntryBackground(Color.black, "Separator"));
                m_CheatSeparatorPool[i].gameObject.SetActive(false);
            }
        }

        void HidePool() {
            m_BottomOffset = 0;
            foreach (CheatLineDisplayUGui display in m_CheatLineDisplayUsed) {
                PoolCheatLineDisplay(display);
            }
            m_CheatLineDisplayUsed.Clear();

            foreach (RectTransform separators in m_CheatSeparatorUsed) {
                PoolCheatSeparator(separators);
            }
            m_CheatSeparatorUsed.Clear();
        }
    }
}
#endif
