/*
 * Feeds a scroll view with one row per tournament that TournamentManager lists as available. Init
 * pairs each instance config with its gamedata definition, and the scroll view then asks for the
 * count, the prefab path and each row's contents. Every row uses the same prefab and receives the
 * shared join callback.
 */
using System;
using System.Collections.Generic;
using BELNEZA.Client.Gamedata;
using BELNEZA.Keystone;
using BELNEZA.Keystone.UI;
using UnityEngine;

namespace Hail.UI
{
    public class TournamentListController : UIMonoBehaviour, IScrollViewDelegate
    {
        [SerializeField] private ScrollView _ScrollView;

        private Action<TournamentJoinConfig> _onJoin;

        private List<TournamentListCellController.TournamentListCellConfig> _tournamentCellConfigs = new List<TournamentListCellController.TournamentListCellConfig>();

        private void Awake()
        {
            if (_ScrollView != null)
            {
                // Registered in Awake so the scroll view can query this controller as its
                // delegate.
                _ScrollView.Delegate = this;
            }
        }

        public void Init(Action<TournamentJoinConfig> onJoin)
        {
            _onJoin = onJoin;

            // Cleared so that calling Init again replaces the list instead of appending to it.
            _tournamentCellConfigs.Clear();

            List<BELNEZA.Client.Model.TournamentConfig> activeTournaments = TournamentManager.Instance.GetAvailableTournaments();

            for (int i = 0; i < activeTournaments.Count; i++)
            {
                _tournamentCellConfigs.Add(new TournamentListCellController.TournamentListCellConfig()
                {
                    Tournament = BELNEZA.Client.GamedataManager.Instance.Gamedata.TournamentData.FindByPK(activeTournaments[i].GamedataID),
                    TournamentConfig = activeTournaments[i]
                });
            }
        }

        public int CellCount()
        {
            return _tournamentCellConfigs.Count;
        }

        public String GetCellPath(int index)
        {
            // The index is ignored because every row uses the same prefab.
            return "Hail/10.0_Tournament/TournamentCell_Timer";
        }

        public void SetCell(int index, ScrollViewCell cell)
        {
            TournamentListCellController tournamentCell = cell.GetComponent<TournamentListCellController>();

            if (tournamentCell != null)
            {
                tournamentCell.Init(_tournamentCellConfigs[index], _onJoin);
            }
        }
    }
}
