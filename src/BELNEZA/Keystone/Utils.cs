using UnityEngine;

namespace BELNEZA.Keystone
{
    public static class Utils
    {
        /// <summary>
        /// The first object of that name among the root's children, searched depth first through
        /// their children too when recursive; inactive ones are passed over unless includeInactive.
        /// </summary>
        public static GameObject FindGameObject(string name, GameObject root, bool includeInactive, bool recursive)
        {
            for (int i = 0; i < root.transform.childCount; i++)
            {
                GameObject child = root.transform.GetChild(i).gameObject;
                if (!includeInactive && !child.activeSelf)
                {
                    continue;
                }
                if (child.name == name)
                {
                    return child;
                }
                GameObject found = recursive ? FindGameObject(name, child, includeInactive, true) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
