/*
 * Shows a text tooltip on a UI layer next to a world-space target, keeps it on screen and slides
 * its arrow so it still points at the target. Stats tooltips are tracked in one static slot, so
 * showing a new one hides the previous one. While CloseOnTap is set, any tap release, drag of one
 * unit or mouse release hides the tracked tooltip. Static tooltips are not tracked and must be
 * closed through CloseTooltip.
 */
using BELNEZA.Keystone.UI;
using TMPro;
using UI;
using UnityEngine;

namespace Hail.UI
{
	/// <summary>
	/// Controls displaying a tooltip relative to the target, used to provide more information about stats throughout the game.
	/// </summary>
	public class GlobalTooltipController : UIMonoBehaviour
	{
		#region Public Variables
		public bool CloseOnTap = true;
		/// <summary>
		/// Added to the target's UI y; a positive value also moves the pivot to the bottom centre
		/// and moves the arrow so the tooltip sits above the target.
		/// </summary>
		internal float YOffset;
		#endregion

		#region Private Variables
		[SerializeField]
		private TextMeshProUGUI _Text;
		[SerializeField]
		private RectTransform _Arrow;
		
		private RectTransform _rectTransform;
		/// <summary>
		/// The stats tooltip now on screen, or null; set by ShowStatsTooltip and cleared by
		/// HideStatsTooltip.
		/// </summary>
		public static GlobalTooltipController CURRENT_TOOLTIP;
		#endregion

		#region Public Properties
		public RectTransform RectTransform
		{
			get
			{
				if (_rectTransform == null)
				{
					_rectTransform = GetComponent<RectTransform>();
				}
				return _rectTransform;
			}
		}
		#endregion

		#region Public Functions
		public void Init(string text)
		{
			if (_Text != null)
			{
				_Text.text = text;
			}
		}
		#endregion

		#region Monobehaviour Functions
		private void Update()
		{
			if (!CloseOnTap)
			{
				return;
			}
			bool setAsDrag = false;
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					// A drag is any first-touch move of at least one unit on either axis within a
					// frame.
					if (Mathf.Abs(Input.GetTouch(0).deltaPosition.x) >= 1 ||
					   Mathf.Abs(Input.GetTouch(0).deltaPosition.y) >= 1)
					{
						setAsDrag = true;
					}
				}
				if (Input.GetTouch(0).phase == TouchPhase.Ended || setAsDrag == true)
				{
					HideStatsTooltip();
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				HideStatsTooltip();
			}
		}
		#endregion
		
		#region Static Functions
		
		public static void ShowStaticTooltip(GlobalTooltipController tooltip, Vector3 targetPosition, UILayer uiLayer = UILayer.DIALOGUE)
		{
			ShowTooltip(tooltip,targetPosition, uiLayer);
		}

		public static void CloseTooltip(GlobalTooltipController tooltip)
		{
			WindowsManager.RemoveFromCanvas(tooltip.gameObject);
		}
		public static void ShowStatsTooltip(GlobalTooltipController tooltip, Vector3 targetPosition, UILayer uiLayer = UILayer.DIALOGUE)
		{
			if (CURRENT_TOOLTIP != null)
			{
				HideStatsTooltip();
			}
			ShowTooltip(tooltip,targetPosition, uiLayer);
			CURRENT_TOOLTIP = tooltip;
		}

		private static void ShowTooltip(GlobalTooltipController tooltip, Vector3 targetPosition, UILayer uiLayer = UILayer.DIALOGUE)
		{
			if (tooltip == null) return;
			WindowsManager.AddToCanvas(tooltip.gameObject,uiLayer);
			// The world target is projected to the screen and then into UI rect coordinates before
			// the offset is added.
			var pos = WindowsManager.ScreenPointToUIRect(WindowsManager.WorldToUIScreen(targetPosition));
			pos.y += tooltip.YOffset;
			if (tooltip.YOffset > 0)
			{
				tooltip.RectTransform.pivot = new Vector2(0.5f, 0f);
				if (tooltip._Arrow != null)
				{
					// The arrow's y is mirrored and its anchors move to the bottom centre,
					// matching the new pivot.
					tooltip._Arrow.anchoredPosition = new Vector2(tooltip._Arrow.anchoredPosition.x, -tooltip._Arrow.anchoredPosition.y);
					tooltip._Arrow.anchorMin = new Vector2(0.5f, 0f);
					tooltip._Arrow.anchorMax = new Vector2(0.5f, 0f);
					tooltip._Arrow.localScale = Vector3.one;
				}
			}
			tooltip.RectTransform.anchoredPosition = ClampTargetPosition(pos, tooltip.RectTransform);
			if (tooltip._Arrow != null)
			{
				// offset is how far clamping moved the tooltip; e.g. a target x of 500 clamped to
				// 390 shifts the arrow 110 to the right so it stays over the target.
				var offset = pos.x - tooltip.RectTransform.anchoredPosition.x;
				var arrowOriginPos = tooltip._Arrow.anchoredPosition;
				arrowOriginPos.x += offset;
				tooltip._Arrow.anchoredPosition = arrowOriginPos;
			}
		}

		public static void HideStatsTooltip()
		{
			if (CURRENT_TOOLTIP != null)
			{
				WindowsManager.RemoveFromCanvas(CURRENT_TOOLTIP.gameObject);
				CURRENT_TOOLTIP = null;
			}
		}

		/// <summary>
		/// The rect is kept inside each view edge, measured from its pivot: with the pivot at the
		/// bottom centre, its anchored y stays its full height below the top edge.
		/// </summary>
		private static Vector2 ClampTargetPosition(Vector2 targetPosition, RectTransform rectTransform)
		{
			var xNormalizedPercent = 0.5f;
			var yNormalizedPercent = 0.5f;
			var tooltipTransformSize = rectTransform.sizeDelta;
			var viewSize = WindowsManager.Instance.ViewSize;
			var clampedAreaBoundaries = new Vector4(-(viewSize.x * xNormalizedPercent), viewSize.y * yNormalizedPercent,
				viewSize.x * xNormalizedPercent, -(viewSize.y * yNormalizedPercent));
			// Example: a 1080x1920 view, a 300x100 tooltip and pivot (0.5, 0) give x in [-390,
			// 390] and y in [-960, 860].
			var tooltipClampedAreaBoundaries = new Vector4(
				clampedAreaBoundaries.x + tooltipTransformSize.x * rectTransform.pivot.x,
				clampedAreaBoundaries.y - tooltipTransformSize.y * (1 - rectTransform.pivot.y),
				clampedAreaBoundaries.z - tooltipTransformSize.x * (1 - rectTransform.pivot.x),
				clampedAreaBoundaries.w + tooltipTransformSize.y * rectTransform.pivot.y);
			var tooltipClampedTargetPosition = targetPosition;
			tooltipClampedTargetPosition.x = Mathf.Clamp(tooltipClampedTargetPosition.x,
				tooltipClampedAreaBoundaries.x, tooltipClampedAreaBoundaries.z);
			tooltipClampedTargetPosition.y = Mathf.Clamp(tooltipClampedTargetPosition.y,
				tooltipClampedAreaBoundaries.w, tooltipClampedAreaBoundaries.y);
			return tooltipClampedTargetPosition;
		}
		#endregion
	}
}
