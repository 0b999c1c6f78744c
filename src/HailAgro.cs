/*
 * Keeps a pooled aggro indicator over this object's healthbar while StartAgro keeps being called.
 * Awake takes it from the FX pool and hides it, StartAgro shows it and resets a fixed-step
 * counter, FixedUpdate hides it after two steps without a call and tracks the healthbar in UI
 * space, and OnDestroy returns it to the pool.
 */
using UnityEngine;
using Hail.UI;

    public class HailAgro : MonoBehaviour
    {
        private GameObject agroPrefab = null;
        private bool _enabled = false;

        private Animation anim = null;
        /// <summary>
        /// Counts FixedUpdate steps since the last StartAgro; reaching 2 hides the indicator.
        /// </summary>
        private int _currentTimer = 0;
        // Transform marking where the healthbar sits
        private Transform healthbarPosition = null;

        public Vector3 yVectorOffset = new Vector3(0f, 0.1f, 0f);

    public void Awake()
    {
        GameObject agroAsset = UIPrefabsManager.Load("Hail/1.0_Battle/Indicators/AggroTest", false, false, false, false);
        agroPrefab = FXPoolManager.Instance.Get(agroAsset, "aggro");
        if (agroPrefab != null)
        {
            agroPrefab.transform.SetParent(HailGame.Instance.AgroUILayer.transform, false);

            anim = agroPrefab.GetComponent<Animation>();
            anim.enabled = false;

            GameObject g = BELNEZA.Keystone.Utils.FindGameObject("HealthBarLocation", this.gameObject, false, true);
            if (g != null)
            {
                healthbarPosition = g.transform;
            }

            _currentTimer = 0;
            agroPrefab.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (FXPoolManager.Instance != null && agroPrefab != null)
        {
            FXPoolManager.Instance.Release(agroPrefab);
        }
    }

    private void Show(bool show)
    {
        // Acting only on a change keeps repeated StartAgro calls from restarting the animation.
        if (_enabled != show)
        {
            _enabled = show;
            if (agroPrefab != null)
            {
                agroPrefab.SetActive(show);
                anim.enabled = show;
                if (show)
                    anim.Play();
            }
        }
    }

    public void StartAgro()
    {
        if (!_enabled)
        { Show(true); }

        _currentTimer = 0;
    }

    public void SetOffset(float offset)
    {
        // Only y is replaced; x and z keep their current values.
        yVectorOffset.y = offset;
    }

    public void FixedUpdate()
    {
        if (_enabled)
        {
            _currentTimer++;

            // Example: StartAgro sets 0, the next step makes 1, and the one after makes 2 and
            // hides it.
            if (_currentTimer >= 2)
            {
                Show(false);
            }

	        if (agroPrefab && healthbarPosition != null)
	        {
		        agroPrefab.transform.position = WindowsManager.SuperCamToUICam(healthbarPosition.transform.position) + yVectorOffset;
	        }
        }
    }
}
