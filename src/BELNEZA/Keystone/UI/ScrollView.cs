using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    public interface IScrollViewDelegate
    {
        int CellCount();

        string GetCellPath(int index);

        void SetCell(int index, ScrollViewCell cell);
    }

    public class ScrollViewCell : MonoBehaviour
    {
    }

    /// <summary>
    /// A list of cells: when it starts it builds one cell for each of its delegate's, from the
    /// cell's prefab, and hands each to the delegate.
    /// </summary>
    public class ScrollView : MonoBehaviour
    {
        [SerializeField] private Transform _Content;

        public IScrollViewDelegate Delegate { private get; set; }

        private void Start()
        {
            for (int i = 0; i < Delegate.CellCount(); i++)
            {
                ScrollViewCell cell = Hail.UI.UIPrefabsManager.Load<ScrollViewCell>(Delegate.GetCellPath(i));
                cell.transform.SetParent(_Content, false);
                Delegate.SetCell(i, cell);
            }
        }
    }
}
