using System;
using Allalor.Igloo.CheatManager.Unity;
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Allalor.Igloo.CheatManager
{
    public class UGuiFactory
    {
        public static GameObject CreateBaseCanvas(string aCanvasName, int aSortOrder)
        {
            var lCanvasObject    = new GameObject(aCanvasName);
            var lCanvasUIElement = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            lCanvasUIElement.transform.SetParent(lCanvasObject.transform);
            var lCanvasComponent = lCanvasUIElement.GetComponent<Canvas>();
            lCanvasComponent.renderMode   = RenderMode.ScreenSpaceOverlay;
            lCanvasComponent.sortingOrder = aSortOrder;
            SetLayerOnChildrenExt(lCanvasObject, LayerMask.NameToLayer("UI"));
            return lCanvasObject;
        }

        public static void SetLayerOnChildrenExt(GameObject aTarget, int aLayerValue, bool aSetOnSelfToo = true)
        {
            aTarget.transform.SetLayerOnChildrenExt(aLayerValue, aSetOnSelfToo);
        }

        public static RectTransform CreateGuide(string aGuideName, Transform aParent)
        {
            var lGuide = new GameObject(aGuideName);
            var lGuideRectTrans = lGuide.AddComponent<RectTransform>();
            lGuideRectTrans.SetParent(aParent);
            return lGuideRectTrans;
        }

        public static Image CreateImage2D(string aObjectName, Transform aParent, Sprite aSprite, Material aMaterial)
        {
            var lNewObject = new GameObject(aObjectName);
            SetLayerOnChildrenExt(lNewObject, LayerMask.NameToLayer("UI"));
            lNewObject.transform.SetParent(aParent);
            var lImage = lNewObject.AddComponent<Image>();
            lImage.sprite   = aSprite;
            lImage.material = aMaterial;
            return lImage;
        }

        public static SimpleDraggable CreateSimpleDraggable(string aObjectName, Transform aParent, Sprite aSprite, Material aMaterial)
        {
            var lNewObject = new GameObject(aObjectName);
            SetLayerOnChildrenExt(lNewObject, LayerMask.NameToLayer("UI"));
            lNewObject.transform.SetParent(aParent);
            var lDraggable = lNewObject.AddComponent<SimpleDraggable>();
            lDraggable.sprite   = aSprite;
            lDraggable.material = aMaterial;
            return lDraggable;
        }

        public static Button CreateButtonWithLabel(string aButtonName, string aLabelText, int aFontSize, Transform aParent, Sprite aSprite, Material aMaterial)
        {
            var lNewButton = new GameObject(aButtonName);
            SetLayerOnChildrenExt(lNewButton, LayerMask.NameToLayer("UI"));
            var lButton = lNewButton.AddComponent<Button>();
            var lImage = lNewButton.AddComponent<Image>();
            lButton.targetGraphic = lImage;
            lImage.sprite = aSprite;
            lImage.material = aMaterial;

            var lLabel = CreateLabel("ButtonLabel", aLabelText, aFontSize, lButton.transform);
            var lLabelRectTransform = lLabel.rectTransform;
            lLabelRectTransform.anchorMin = new Vector2(0f, 0f);
            lLabelRectTransform.anchorMax = new Vector2(1f, 1f);
            lLabelRectTransform.offsetMin = Vector2.zero;
            lLabelRectTransform.offsetMax = Vector2.zero;

            lNewButton.transform.SetParent(aParent);

            return lButton;
        }

        public static Text CreateLabel(string aLabelName, string aLabelText, int aFontSize, Transform aParent)
        {
            var lNewLabel         = new GameObject(aLabelName);
            SetLayerOnChildrenExt(lNewLabel, LayerMask.NameToLayer("UI"));
            var lLabel            = lNewLabel.AddComponent<Text>();
            
            lNewLabel.transform.SetParent(aParent);

            lLabel.font           = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font; //Built-in unity font.
            lLabel.fontSize       = aFontSize;
            lLabel.color          = Color.black;
            lLabel.alignment      = TextAnchor.MiddleCenter;
            lLabel.text           = aLabelText;
            lLabel.resizeTextForBestFit = true;

            return lLabel;
        }

        // ReSharper disable AssignNullToNotNullAttribute
        // ReSharper disable PossibleNullReferenceException
        public static ScrollRect CreateScrollView(string aScrollViewName, Sprite aSprite, Material aMaterial, Transform aParent, bool aIsHorizontal = true, bool aIsVertical = true)
        {
            var lScrollView = new GameObject(aScrollViewName);

            lScrollView.transform.SetParent(aParent);

            var lScrollRect = lScrollView.AddComponent<ScrollRect>();
            lScrollRect.viewport = CreateScrollerMask(aSprite, aMaterial, lScrollView.transform);
            lScrollRect.content = lScrollRect.viewport.GetChild(0).GetComponent<RectTransform>();

            lScrollRect.horizontal = aIsHorizontal;
            if (aIsHorizontal)
            {
                lScrollRect.horizontalScrollbar = CreateScrollbar("ScrollbarHorizontal", aSprite, aMaterial, Scrollbar.Direction.LeftToRight, lScrollView.transform);
                lScrollRect.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;

                var lHorizontalBar = lScrollRect.horizontalScrollbar.GetComponent<RectTransform>();
                lHorizontalBar.anchorMin = new Vector2(0f, 0f);
                lHorizontalBar.anchorMax = new Vector2(1f, 0.05f);
                lHorizontalBar.offsetMin = Vector2.zero;
                lHorizontalBar.offsetMax = Vector2.zero;
            }

            lScrollRect.vertical = aIsVertical;
            if (aIsVertical)
            {
                lScrollRect.verticalScrollbar = CreateScrollbar("ScrollbarVertical", aSprite, aMaterial, Scrollbar.Direction.BottomToTop, lScrollView.transform);
                lScrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;

                var lVerticalBar = lScrollRect.verticalScrollbar.GetComponent<RectTransform>();
                lVerticalBar.anchorMin = new Vector2(0.95f, 0f);
                lVerticalBar.anchorMax = new Vector2(1f, 1f);
                lVerticalBar.offsetMin = Vector2.zero;
                lVerticalBar.offsetMax = Vector2.zero;
            }

            SetLayerOnChildrenExt(lScrollView, LayerMask.NameToLayer("UI"));
            
            return lScrollRect;
        }

        private static RectTransform CreateScrollerMask(Sprite aSprite, Material aMaterial, Transform aParent)
        {
            var lMaskGo    = new GameObject("Viewport");
            var lMaskImage = lMaskGo.AddComponent<Image>();
            lMaskImage.material = aMaterial;

            lMaskImage.sprite  = aSprite;
            lMaskImage.color   = new Color(0.3f, 0.3f, 0.3f, 1f);

            var lMaskRT        = lMaskGo.GetComponent<RectTransform>();
            lMaskRT.SetParent(aParent);
            lMaskRT.anchorMin = new Vector2(0f, 0f);
            lMaskRT.anchorMax = new Vector2(1f, 1f);
            lMaskRT.offsetMin = Vector2.zero;
            lMaskRT.offsetMax = Vector2.zero;
            lMaskGo.AddComponent<Mask>();

            var lContentGo = new GameObject("Content");
            var lContentGo2 = lContentGo.AddComponent<RectTransform>();
            lContentGo2.SetParent(lMaskRT);
            // Content must be aligned with the left side of the Viewport, for the horizontal direction
            // Content must be aligned with the top side of the Viewport, for the vertical direction
            lContentGo2.anchorMin = new Vector2(0f, 1f);
            lContentGo2.anchorMax = new Vector2(1f, 1f);
            lContentGo2.offsetMin = Vector2.zero;
            lContentGo2.offsetMax = Vector2.zero;
            // Content's pivot must also be aligned with the left side of the Viewport, for the horizontal direction
            // Content's pivot must also be aligned with the top side of the Viewport, for the vertical direction
            lContentGo2.pivot = new Vector2(0.5F, 1.0F);

            return lMaskRT;
        }

        public static Scrollbar CreateScrollbar(string aScrollbarName, Sprite aSprite, Material aMaterial, Scrollbar.Direction aDirection, Transform aParent)
        {
            var lMasterGameObject = new GameObject(aScrollbarName);
            lMasterGameObject.transform.SetParent(aParent);
            var lBackgroundImage = lMasterGameObject.AddComponent<Image>();
            lBackgroundImage.sprite  = aSprite;
            lBackgroundImage.material = aMaterial;
            lBackgroundImage.color   = new Color(0.5f, 0.5f, 0.5f, 1f);

            var lScrollbar = lMasterGameObject.AddComponent<Scrollbar>();
            lScrollbar.direction = aDirection;

            var lSlidingArea = new GameObject("SlidingArea");
            var lSlidingAreaRect = lSlidingArea.AddComponent<RectTransform>();
            lSlidingAreaRect.SetParent(lMasterGameObject.transform);
            lSlidingAreaRect.anchorMin = new Vector2(0f, 0f);
            lSlidingAreaRect.anchorMax = new Vector2(1f, 1f);
            lSlidingAreaRect.offsetMin = Vector2.zero;
            lSlidingAreaRect.offsetMax = Vector2.zero;

            var lHandleArea = new GameObject(aScrollbarName);
            var lHandleImage = lHandleArea.AddComponent<Image>();
            lHandleImage.material = aMaterial;
            var lHandleRectTransform = lHandleArea.GetComponent<RectTransform>();
            lHandleRectTransform.SetParent(lSlidingAreaRect);
            lHandleRectTransform.anchorMin = new Vector2(0f, 0f);
            lHandleRectTransform.anchorMax = new Vector2(1f, 1f);
            lHandleRectTransform.offsetMin = Vector2.zero;
            lHandleRectTransform.offsetMax = Vector2.zero;

            lHandleImage.sprite   = aSprite;
            lScrollbar.targetGraphic = lHandleImage;
            lScrollbar.handleRect = lHandleRectTransform;

            SetLayerOnChildrenExt(lMasterGameObject, LayerMask.NameToLayer("UI"));
            return lScrollbar;
        }

        public static InputField CreateInputField(string aInputFieldName, int aFontSize, Sprite aSprite, Material aMaterial, Transform aParent)
        {
            var lInputField = new GameObject(aInputFieldName);
            lInputField.transform.SetParent(aParent);

            var lInputFieldComponent = lInputField.AddComponent<InputField>();

            var lImage = lInputField.AddComponent<Image>();
            lImage.material = aMaterial;
            lImage.sprite = aSprite;

            var lPlaceholder = CreateLabel("Placeholder", "Enter value...", aFontSize, lInputField.transform);
            lPlaceholder.supportRichText = false;
            var lPlaceholderRectTrans = lPlaceholder.GetComponent<RectTransform>();
            lPlaceholderRectTrans.anchorMin = new Vector2(0.01f, 0.01f);
            lPlaceholderRectTrans.anchorMax = new Vector2(0.99f, 0.99f);
            lPlaceholderRectTrans.offsetMin = Vector2.zero;
            lPlaceholderRectTrans.offsetMax = Vector2.zero;

            var lInternalText = CreateLabel("Text", string.Empty, aFontSize, lInputField.transform);
            lInternalText.supportRichText = false;
            var lInternalTextRectTrans = lInternalText.GetComponent<RectTransform>();
            lInternalTextRectTrans.anchorMin = new Vector2(0.01f, 0.01f);
            lInternalTextRectTrans.anchorMax = new Vector2(0.99f, 0.99f);
            lInternalTextRectTrans.offsetMin = Vector2.zero;
            lInternalTextRectTrans.offsetMax = Vector2.zero;

            lInputFieldComponent.targetGraphic     = lImage;
            lInputFieldComponent.textComponent     = lInternalText;
            lInputFieldComponent.placeholder       = lPlaceholder;

            return lInputFieldComponent;
        }

        public static Toggle CreateToggle(string aToggleName, Sprite aSprite, Material aMaterial, Transform aParent)
        {
            var lTogglePortion = new GameObject(aToggleName);
            lTogglePortion.transform.SetParent(aParent);
            var lToggle = lTogglePortion.AddComponent<Toggle>();

            // background portion for toggle
            var lBackgroundPortion = new GameObject("Background");
            var lBackgroundImage = lBackgroundPortion.AddComponent<Image>();
            lBackgroundImage.material = aMaterial;
            var lBackgrounRectTrans = lBackgroundImage.GetComponent<RectTransform>();
            lBackgrounRectTrans.SetParent(lTogglePortion.transform);
            lBackgrounRectTrans.anchorMin = new Vector2(0f, 0f);
            lBackgrounRectTrans.anchorMax = new Vector2(1f, 1f);
            lBackgrounRectTrans.offsetMin = Vector2.zero;
            lBackgrounRectTrans.offsetMax = Vector2.zero;

            lBackgroundImage.sprite   = aSprite;

            // toggle portion 
            var lCheckMarkPortion = new GameObject("CheckMark");
            var lToggleImage = lCheckMarkPortion.AddComponent<Image>();
            lToggleImage.material = aMaterial;
            var lToggleRectTrans = lToggleImage.GetComponent<RectTransform>();
            lToggleRectTrans.SetParent(lBackgrounRectTrans);
            lToggleRectTrans.anchorMin = new Vector2(0.2f, 0.2f);
            lToggleRectTrans.anchorMax = new Vector2(0.8f, 0.8f);
            lToggleRectTrans.offsetMin = Vector2.zero;
            lToggleRectTrans.offsetMax = Vector2.zero;

            lToggleImage.sprite    = aSprite;
            lToggleImage.color     = Color.black;

            lToggle.targetGraphic  = lBackgroundImage;
            lToggle.graphic        = lToggleImage;
            
            return lToggle;
        }
        // ReSharper restore PossibleNullReferenceException
        // ReSharper restore AssignNullToNotNullAttribute

        public static void SnapToAnchorBounds(RectTransform aTransform, Vector2 aAnchorMin, Vector2 aAnchorMax)
        {
            aTransform.anchorMin = aAnchorMin;
            aTransform.anchorMax = aAnchorMax;
            aTransform.offsetMin = Vector2.zero;
            aTransform.offsetMax = Vector2.zero;
        }

        public class SimpleDraggable : Image, IDragHandler, IBeginDragHandler
        {
            public Action<Vector2> m_OnDeltaPositionChanged;

            private Vector2 m_PreviousPosition;

            public void OnBeginDrag(PointerEventData aEventData)
            {
                m_PreviousPosition = aEventData.position;
            }

            public void OnDrag(PointerEventData aEventData)
            {
                m_OnDeltaPositionChanged?.Invoke(m_PreviousPosition - aEventData.position);
                m_PreviousPosition = aEventData.position;
            }
        }
    }
}
#endif
