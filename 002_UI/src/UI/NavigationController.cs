/*
 * Manages the hangar's deeper navigation. Opening a panel hides the main screen elements, fades
 * the panel in over the previous one and rewires the two bottom buttons as back and home. Opened
 * panels are kept on a stack: back removes one level, home removes all of them. Home also slides
 * the main elements back to the positions recorded when the first panel was opened. Panels
 * implementing ITransition animate themselves; others are simply activated or deactivated. The
 * header text is looked up per panel object and falls back to the localized hangar label.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UI.Arsenal;
using UI.Hangar;
using UI.Hangar.Equipment;
using UI.Hangar.Warehouse;
using UI.Navigation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

namespace UI
{
    public class NavigationController: MonoBehaviour, INavigator
    {
        public float m_animationTime = 0.35f;
        public DG.Tweening.Ease m_easeType = DG.Tweening.Ease.InOutCirc;

        public Button m_leftButton;
        public Button m_rightButton;
        public Text m_leftButtonText;
        public Text m_rightButtonText;

        public UpgradesController m_upgradeController;
        public VehicleLevelListContoller m_vehicleLevelController;
        public ShopPanel m_shopPanel;
        public CollectionsController m_collectionsController;
        public EquipmentController m_equipmentController;
        public WarehouseController m_warehouseController;
        public Transform m_controllerContainer;
        public CanvasGroup m_deepPanel;
        public ToggleContainer m_mainScreenElements;
        public Text m_headerText;
        
        private Dictionary<string, GameObject> m_panels;
        /// <summary>
        /// Anchored positions of the main screen elements, recorded when the stack goes from empty
        /// to one panel and read back by ShowMainElements.
        /// </summary>
        private Dictionary<GameObject, Vector2> m_startedPositions; 
        /// <summary>
        /// Stack of opened panels, created lazily in Navigate with 2 passed to its constructor; its
        /// top is the panel currently shown.
        /// </summary>
        private FixedStack<GameObject> m_openedControllers;
        private Dictionary<GameObject, string> m_panelsNames;

        /// <summary>
        /// Built on first access from the serialized references, so those must be assigned before
        /// any string-keyed OpenPanel call; an unlisted key makes OpenPanel return without doing
        /// anything.
        /// </summary>
        private Dictionary<string, GameObject> Panels
        {
            get
            {
                if (m_panels != null)
                {
                    return m_panels;
                }
                m_panels = new Dictionary<string, GameObject>
                {
                    {"upgrades", m_upgradeController.gameObject},
                    {"replacement", m_vehicleLevelController.gameObject},
                    {"shop", m_shopPanel.gameObject},
                    {"collections", m_collectionsController.gameObject},
                    {"warehouse", m_warehouseController.gameObject},
                    {"equipment", m_equipmentController.gameObject},
                };
                return m_panels;
            }
        }

        /// <summary>
        /// Header titles per panel object, seeded for four panels and extended or overwritten
        /// through SetPanelHeaderName; the seeded texts are read from LocalizedText once and
        /// cached.
        /// </summary>
        private Dictionary<GameObject, string> PanelsNames
        {
            get
            {
                if (m_panelsNames != null)
                {
                    return m_panelsNames;
                }
                m_panelsNames = new Dictionary<GameObject, string>
                {
                    {m_upgradeController.gameObject, LocalizedText.GetText("HEADER.UPGRADES").ToUpper()},
                    {m_vehicleLevelController.gameObject, LocalizedText.GetText("LABEL.CHANGE").ToUpper()},
                    {m_shopPanel.gameObject, LocalizedText.GetText("HEADER.SHOP").ToUpper()},
                    {m_equipmentController.gameObject, LocalizedText.GetText("LABEL.EQUIPMENT").ToUpper()}
                };
                return m_panelsNames;
            }
        }

        static NavigationController m_instance;
        /// <summary>
        /// A cached scene lookup; OnDestroy clears the cache so the next access searches the scene
        /// again rather than returning the destroyed instance.
        /// </summary>
        public static NavigationController Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<NavigationController>();
                }
                return m_instance;
            }
        }

        void Awake()
        {
        }

        void OnDestroy()
        {
            m_instance = null;
        }

        /// <summary>
        /// Replaces every listener on both buttons, so each call fully defines what the buttons do
        /// and drops the handlers of earlier navigations.
        /// </summary>
        public void Setup(string leftText, UnityAction leftCallback, string rightText, UnityAction rightCallback)
        {
            m_leftButton.onClick.RemoveAllListeners();
            m_rightButton.onClick.RemoveAllListeners();
            m_leftButton.onClick.AddListener(leftCallback);
            m_rightButton.onClick.AddListener(rightCallback);

            m_leftButtonText.text = leftText;
            m_rightButtonText.text = rightText;
        }

        /// <summary>
        /// The title is stored upper-cased, and an existing entry for the same object is
        /// overwritten, so the latest call wins.
        /// </summary>
        public void SetPanelHeaderName(GameObject panelObject, string headerName)
        {
            var upperHeaderName = headerName.ToUpper();
            if (PanelsNames.ContainsKey(panelObject))
            {
                PanelsNames[panelObject] = upperHeaderName;
            }
            else
            {
                PanelsNames.Add(panelObject, upperHeaderName);
            }
        }

        public void OpenPanel(string panelName)
        {
            if (!Panels.ContainsKey(panelName))
            {
                return;
            }
            OpenPanel(Panels[panelName]);
        }

        public void OpenPanel(GameObject panelObject)
        {
            if(panelObject == null)
                return;

            Navigate(panelObject);
        }

        /// <summary>
        /// Rewires only the left button, to reopen the named panel through the string lookup; the
        /// right button keeps its current handler.
        /// </summary>
        public void SetupBackNavigation(string backButtonName, string panelName)
        {
            m_leftButton.onClick.RemoveAllListeners();
            m_leftButton.onClick.AddListener(() =>
            {
                OpenPanel(panelName);
            });
            m_leftButtonText.text = backButtonName;
        }

        private void Navigate(GameObject controller, string backTransitionName = "",
            UnityAction backTransitionCallback = null)
        {
            // The header is set before the early return below, so reopening the visible panel
            // still refreshes its title.
            m_headerText.text = PanelsNames.ContainsKey(controller)
                ? PanelsNames[controller]
                : LocalizedText.GetText("LABEL.HANGAR").ToUpper();
            // Reopening an active panel pushes nothing and leaves the buttons unchanged; only an
            // ITransition panel reacts, by playing FadeInSameView.
            if (controller.activeSelf)
            {
                var nextTransition = controller.GetComponent<ITransition>();
                if (nextTransition == null)
                {
                    return;
                }
                nextTransition.FadeInSameView();
                return;
            }

            if (m_openedControllers == null)
            {
                m_openedControllers = new FixedStack<GameObject>(2);
            }

            // Positions are recorded only when navigating from the bare hangar, so nested
            // navigation keeps the original resting positions.
            var needToSavePositions = m_openedControllers.Count == 0;
            if (needToSavePositions)
            {
                m_startedPositions = new Dictionary<GameObject, Vector2>();
            }
            gameObject.SetActive(true);
            HideMainElements(needToSavePositions);
            // Must run before Push, because TryFadeInTransition hides the current top and passes
            // its transform as the fading parent.
            TryFadeInTransition(controller);
            m_openedControllers.Push(controller);

            // Home fades out every stacked panel, fades the deep panel to zero alpha and
            // deactivates it after the tween, empties the stack and hides this navigator.
            var onHomeClick = new UnityAction(() =>
            {
                ShowMainElements();
                foreach (var c in m_openedControllers)
                {
                    TryFadeOutTransition(c);
                }

                m_deepPanel.DOFade(0, m_animationTime).SetEase(m_easeType).OnComplete(() =>
                {
                    m_deepPanel.gameObject.SetActive(false);
                });
               
                m_openedControllers.Clear();
                
                gameObject.SetActive(false);
                m_headerText.text = LocalizedText.GetText("LABEL.HANGAR").ToUpper();
            });

            // With one panel, back returns to the hangar like home but leaves the deep panel
            // alone; with more, it fades out the top and shows the new top.
            var onArrowBackClick = new UnityAction(() =>
            {
                if (m_openedControllers.Count == 0)
                {
                    return;
                }

                if (m_openedControllers.Count == 1)
                {
                    ShowMainElements();
                    TryFadeOutTransition(m_openedControllers.Pop());
                    m_headerText.text = LocalizedText.GetText("LABEL.HANGAR").ToUpper();
                    m_openedControllers.Clear();
                    gameObject.SetActive(false);
                }
                else
                {
                   TryFadeOutTransition(m_openedControllers.Pop());
                   // processPrevious is false because the old top was just popped and faded out;
                   // the new top must be shown, not hidden.
                   TryFadeInTransition(m_openedControllers.Peek(), processPrevious:false);
                    m_headerText.text = PanelsNames.ContainsKey(m_openedControllers.Peek())
                        ? PanelsNames[m_openedControllers.Peek()]
                        : LocalizedText.GetText("LABEL.HANGAR").ToUpper();
                }
            });
            // A caller's callback replaces the default back behaviour, and its name replaces the
            // BACK label; e.g. OnUpgradeButton makes the left button go on to equipment.
            if(backTransitionCallback != null)
                onArrowBackClick = backTransitionCallback;

            Setup(backTransitionCallback == null? LocalizedText.GetText("BUTTON.BACK").ToUpper(): backTransitionName,
                onArrowBackClick,
                LocalizedText.GetText("NAVIGATION.HANGAR").ToUpper(),
                onHomeClick);
        }

        private void HideMainElements(bool needToSavePosition)
        {
            // Only the first navigation records positions, into the fresh dictionary made in
            // Navigate, so Add never meets an existing key.
            m_mainScreenElements.TurnOff<RectTransform>(uiRect =>
            {
                if(needToSavePosition)
                    m_startedPositions.Add(uiRect.gameObject, uiRect.anchoredPosition);
                // Moves elements off screen by name: the attack container rises by half its
                // height, and MainContainer drops by its full height. Each side arrow slides out
                // by half its scaled width; e.g. width 200 at scale 0.5 moves to X -50 or 50.
                var objName = uiRect.gameObject.name;
                if (objName == "ModerAttackContainer")
                {
                    uiRect
                        .DOAnchorPosY(uiRect.rect.height / 2f, m_animationTime)
                        .SetEase(m_easeType);
                }
                if (objName == "LeftArrowMenu")
                {
                    uiRect
                        .DOAnchorPosX(-uiRect.rect.width * uiRect.transform.localScale.x / 2f, m_animationTime)
                        .SetEase(m_easeType);
                }
                if (objName == "RightArrowMenu")
                {
                    uiRect
                        .DOAnchorPosX(uiRect.rect.width * uiRect.transform.localScale.x / 2f, m_animationTime)
                        .SetEase(m_easeType);
                }
                if (objName == "MainContainer")
                {
                    uiRect
                        .DOAnchorPosY(-uiRect.rect.height, m_animationTime)
                        .SetEase(m_easeType);
                }
            });
        }
        private void ShowMainElements()
        {
            // Slides each element back to its recorded position; the lookup needs HideMainElements
            // to have recorded that element.
            m_mainScreenElements.TurnOn<RectTransform>(uiRect =>
            {
                uiRect
                    .DOAnchorPos(m_startedPositions[uiRect.gameObject], m_animationTime)
                    .SetEase(m_easeType);
            });

        }

        /// <summary>
        /// Hides the current top unless processPrevious is false, then shows the new panel.
        /// ITransition panels get this navigator and the current top's transform, or null when the
        /// stack is empty.
        /// </summary>
        private void TryFadeInTransition(GameObject controller, bool processPrevious = true)
        {
            if (m_openedControllers.Count > 0 && processPrevious)
            {
                var previousTransition = m_openedControllers.Peek().GetComponent<ITransition>();
                if (previousTransition == null)
                {
                    m_openedControllers.Peek().SetActive(false);
                }
                else
                {
                    previousTransition.FadeOut();
                }
            }
            var nextTransition = controller.GetComponent<ITransition>();
            if (nextTransition == null)
            {
                controller.SetActive(true);
            }
            else
            {
                nextTransition.FadeIn(this, fading:m_openedControllers.Count == 0? null: m_openedControllers.Peek().transform);
            }
        }

        private void TryFadeOutTransition(GameObject controller)
        {
            var transition = controller.GetComponent<ITransition>();
            if (transition == null)
            {
                controller.SetActive(false);
            }
            else
            {
                transition.FadeOut();
            }
        }
        #region Callbacks
        public void OnUpgradeButton()
        {
            // Upgrades opens with a left button labelled EQUIP that moves forward to equipment
            // instead of going back.
            Navigate(m_upgradeController.gameObject, LocalizedText.GetText("EQUIP").ToUpper(), () =>
            {
                Navigate(m_equipmentController.gameObject);
            });
        }

        public void OnChangeSlotsButton()
        {
            // The collections title is registered before navigating so the header is ready when
            // the left button opens that panel.
            SetPanelHeaderName(m_collectionsController.gameObject, LocalizedText.GetText("COLLECTIONS").ToUpper());
            Navigate(m_vehicleLevelController.gameObject, LocalizedText.GetText("COLLECTIONS").ToUpper(),() =>
            {
                Navigate(m_collectionsController.gameObject);
            });
        }

        public void OnOpenShop()
        {
            Navigate(m_shopPanel.gameObject);
        }

        public void OnOpenCoinsShop()
        {
            // Stores the category in ShopPanel's static field before navigating; OnOpenShop keeps
            // whatever value was set last.
            ShopPanel.s_currentCategory = "coins";
            Navigate(m_shopPanel.gameObject);
        }
        public void OnOpenMoneyShop()
        {
            ShopPanel.s_currentCategory = "money";
            Navigate(m_shopPanel.gameObject);
        }

        public void OnOpenEquipment()
        {
            SetPanelHeaderName(m_equipmentController.gameObject, LocalizedText.GetText("LABEL.EQUIPMENT"));
            // Equipment opens with a left button that moves on to the warehouse, setting the
            // warehouse title first.
            Navigate(m_equipmentController.gameObject, LocalizedText.GetText("SHOP.CATEGORY.STORAGE").ToUpper(), () =>
            {
                SetPanelHeaderName(m_warehouseController.gameObject, LocalizedText.GetText("SHOP.CATEGORY.STORAGE").ToUpper());
                Navigate(m_warehouseController.gameObject);
            });
        }
        #endregion Callbacks
    }
}
