/*
 * Builds the persistent HUD. Init loads the top and bottom bars under this window and opens the
 * main hub screen; this must happen before top-bar toggling or store navigation, since both use
 * the hub. Level-up configs are queued and shown one popup at a time by a coroutine. Each level-up
 * popup's callback looks up that level's drops and plays them in sequence, either as currency
 * flying to the top bar or as text callouts.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Hail;
using BELNEZA.Client;
using BELNEZA.Client.Consumables;
using BELNEZA.Client.Gamedata;
using UI;
using UnityEngine;

namespace Hail.UI
{
	public class GlobalHudController : WindowController
	{
		/// <summary>
		/// One reward effect: currency drops set FxType and Amount, other drops set calloutText,
		/// and whether calloutText is set decides how ShowFXForDropsRoutine plays it.
		/// </summary>
		public class DropFXConfig
		{
			public GlobalTopBarController.FXStatType FxType;
			public	int Amount;
			public string calloutText;
		}
		
		
		
		private MainHubController _mainHubController;
		private HailMenuMode.Config _config;
		private bool _yieldLevelUpRoutineRunning = false;
		private List<PlayerLevelUpController.Config> _levelUpConfigs = new List<PlayerLevelUpController.Config>();
		public GlobalBottomBarController BottomBar {get; private set;}
		public GlobalTopBarController TopBar {get; private set;}
		
		private Vector3 _originPos = Vector3.zero;
		private Vector3 _topBarOrigin = Vector3.zero;
		
		public void Init(HailMenuMode.Config config)
		{
			_config = config;

			BottomBar = UIPrefabsManager.Load<GlobalBottomBarController>("Hail/0.0_Global/GlobalBottomBar");
			BottomBar.transform.SetParent(transform,false);
			
			TopBar = UIPrefabsManager.Load<GlobalTopBarController>("Hail/0.0_Global/GlobalTopBar");
			// The top bar gets GoToStoreSection as its callback so it can open a store section
			// through the main hub.
			TopBar.Init(GoToStoreSection);
			TopBar.transform.SetParent(transform,false);
			
			SetupMainHub();
		}

		/// <summary>
		/// Hides by moving the HUD to (0, 1000, 0) instead of deactivating it. The first hide
		/// stores the position, with Vector3.zero meaning none is stored yet, and a later show
		/// restores it.
		/// </summary>
		public void Toggle(bool on)
		{
			if (on)
			{
				if (_originPos != Vector3.zero)
				{
					transform.position = _originPos;
				}
			}
			else
			{
				if (_originPos == Vector3.zero)
				{
					_originPos = transform.position;
				}
				transform.position = new Vector3(0, 1000, 0);
			}
		}
		
		public void ToggleTopBar(bool on)
		{
			if (on)
			{
				TopBar.CanvasGroup.blocksRaycasts = true;
				TopBar.CanvasGroup.interactable = true;
				LeanTween.alphaCanvas(TopBar.CanvasGroup, 1, 0.3f);
			}
			else
			{
				// Hiding is refused while the main hub reports that the bar belongs on the current
				// screen or the bar is forced visible; showing is always allowed.
				if (_mainHubController.ShouldShowBarForCurrentScreen() || TopBar.forceVisible)
				{
					return;
				}
				TopBar.CanvasGroup.blocksRaycasts = false;
				TopBar.CanvasGroup.interactable = false;
				LeanTween.alphaCanvas(TopBar.CanvasGroup, 0, 0.3f);
			}
		}
		
		private void SetupMainHub()
		{
			_mainHubController = WindowsManager.Open<MainHubController>("Hail/2.0_MainHub/MainHub", UILayer.SCREEN);
			_mainHubController.Init(_config);
		}
		
		#region Store Section Function
		public void GoToStoreSection(StoreController.Section section)
		{
			_mainHubController.GoToTab(MainHubController.HubScreens.Rewards);
			// If the Rewards tab is not a StoreTabController, only the tab switch happens.
			StoreTabController hubTabController = _mainHubController.GetHubTabController<StoreTabController>(MainHubController.HubScreens.Rewards);

			if (hubTabController != null)
			{
				hubTabController.GoToSection(section);
			}
		}
		#endregion
		
		#region Player Level Up Function
		public void AddLevelUpConfig(PlayerLevelUpController.Config config)
		{
			if (config == null)
			{
				return;
			}
			bool canAddConfig = true;
			// Duplicates are judged only against configs still waiting; once a level is shown and
			// removed, the same level can be queued again.
			for (var i = 0; i < _levelUpConfigs.Count; i++)
			{
				if (_levelUpConfigs[i].NewLevel == config.NewLevel)
				{
					canAddConfig = false;
				} 
			}
			if (canAddConfig)
			{
				_levelUpConfigs.Add(config);
				if (!_yieldLevelUpRoutineRunning)
				{
					// The flag prevents a second routine, so new configs join the list that the
					// running one is already draining.
					StartCoroutine(ShowPlayerLevelUpRoutine());
				}
			} 
		}
		
		private System.Collections.IEnumerator ShowPlayerLevelUpRoutine()
		{
			_yieldLevelUpRoutineRunning = true;
			while (_levelUpConfigs.Count > 0)
			{
				// Waits while any popup is open; the level-up window itself opens on the popup
				// layer, so each one waits until the previous has closed.
				while (WindowsManager.GetWindowCountForLayer(UILayer.POPUP) > 0)
				{
					yield return null;
				}
				ShowPlayerLevelUp(_levelUpConfigs[0]);
				_levelUpConfigs.RemoveAt(0);
				yield return null;
			}
			_yieldLevelUpRoutineRunning = false;
			yield break;
		}
		
		private void ShowPlayerLevelUp(PlayerLevelUpController.Config config)
		{
			var controller = WindowsManager.Open<PlayerLevelUpController>("Hail/3.0_DeckManagement/3.2_PlayerLevelUp", UILayer.POPUP);
			controller.Init(config, (pos) =>
			{
				// The popup hands back a position, and the drops for config.NewLevel are read from
				// the player experience data and played from that point; a missing row or an empty
				// drop list plays nothing.
				var playerExpData = BELNEZA.Client.GamedataManager.Instance.Gamedata.PlayerExperience
					.FindByPK(config.NewLevel);
				if (playerExpData != null)
				{
					var dropList = playerExpData.GetLevelDrops();
					if (dropList != null && dropList.Count > 0)
					{
						var configs = CreateFxConfigsForDrops(dropList.Cast<IConsumable>().ToList());
						ShowFXForDrops(configs, pos);
					}
				}
			});
		}

		#endregion
		
		#region Drop FX
		private List<DropFXConfig> CreateFxConfigsForDrops(List<IConsumable> drops)
		{
			var dropConfigs = new List<DropFXConfig>();
			for (int i = 0; i < drops.Count; i++)
			{
				// Example: 50 soft currency becomes a SoftCurrency fly of 50, and a card drop of 3
				// becomes a callout with a sprite tag, "+ 3" and its localized name; other types
				// get plain "+ amount name" text.
				Types type = drops[i].ConsumableType();
				int amount = drops[i].GetQuantity();
				switch (type)
				{
					case Types.HardCurrency:
						dropConfigs.Add(new DropFXConfig()
						{
							Amount = amount,
							FxType = GlobalTopBarController.FXStatType.HardCurrency
						});
						break;
					case Types.SoftCurrency:
						dropConfigs.Add(new DropFXConfig()
						{
							Amount = amount,
							FxType = GlobalTopBarController.FXStatType.SoftCurrency
						});
						break;
					
					case Types.Card:		
						dropConfigs.Add(new DropFXConfig()
						{
							Amount = amount,
							calloutText = $"<sprite=\"currency\" index=15> + {amount} {drops[i].GetLocalizedName()}"
						});
						break;
					
					case Types.Recipe:
						var dropId = drops[i].GetID();
						// Recipe drops whose ID contains "tournament_token" get a sprite tag in
						// their callout; other recipes use plain text.
						if (string.IsNullOrEmpty(dropId) == false && dropId.Contains("tournament_token"))
						{
							dropConfigs.Add(new DropFXConfig()
							{
								Amount = amount,
								calloutText = $"<sprite=\"currency\" index=4> + {amount} {drops[i].GetLocalizedName()}"
							});
						}
						else
						{
							dropConfigs.Add(new DropFXConfig()
							{
								Amount = amount,
								calloutText = $"+ {amount} {drops[i].GetLocalizedName()}"
							});
						}
						break;
					default:
						dropConfigs.Add(new DropFXConfig()
						{
							Amount = amount,
							calloutText = $"+ {amount} {drops[i].GetLocalizedName()}"
						});
						break;
				}
			}
			return dropConfigs;
		}
		
		public void ShowFXForDrops(List<DropFXConfig> configs, Vector3 pos)
		{
			StartCoroutine(ShowFXForDropsRoutine(configs, pos));
		}
		
		private System.Collections.IEnumerator ShowFXForDropsRoutine(List<DropFXConfig> configs,Vector3 pos)
		{
			// Each effect sets wait and clears it from its completion callback, so the drops play
			// one after another rather than together.
			var wait = false;
			for (int i = 0; i < configs.Count; i++)
			{
				wait = true;
				GlobalTopBarController.FXStatType fxType = configs[i].FxType;
				var textColor = Color.white;
			
				// Text callouts are always white; currency flies take their currency colour, with
				// white passed as the fallback.
				if (!string.IsNullOrEmpty(configs[i].calloutText))
				{
					GlobalCalloutsController.ShowCallout(configs[i].calloutText, textColor, pos, onComplete: () => { wait = false; });
				}
				else
				{
					if (fxType == GlobalTopBarController.FXStatType.SoftCurrency)
					{
						textColor = UIColorsHelper.GetCurrencyColor(Types.SoftCurrency, Color.white);
					}
					else if (fxType == GlobalTopBarController.FXStatType.HardCurrency)
					{
						textColor = UIColorsHelper.GetCurrencyColor(Types.HardCurrency, Color.white);
					}
					TopBar.PlayCurrencyFlySequence(configs[i].Amount, textColor, pos, fxType, () => { wait = false; });
				}
				while (wait)
				{
					yield return null;
				}
				
			}
			yield break;
		}
		#endregion
	}
}
