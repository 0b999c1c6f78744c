/*
 * One serialized tab entry: the prefab path TabView loads for the page.
 */
using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    [System.Serializable]
    public class TabViewCell
    {
        [SerializeField] private string _PrefabPath;

        public string PrefabPath
        {
            get { return _PrefabPath; }
        }
    }
}
