/*
 * On the high rendering level and outside Attack mode, spawns two copies of one asset. Every
 * fireInterval seconds it moves the pair to the next of three position pairs and plays their VFX
 * particle systems. Otherwise Start removes this component and nothing plays.
 */
using UnityEngine;

public class SceneEffect : MonoBehaviour {
    protected int nStartIndex = 0;
    protected float lastFireTime = 0;
    protected GameObject fireGo, fireGo0, fireGo1;
    protected ParticleSystem muzzle0, muzzle1;
    protected float fireInterval = 1f;

    protected Vector3 spawnPos0 = new Vector3(-10.5f, 0f, 21f), spawnPos1 = new Vector3(-10.5f, 0f, 26f);
    protected Vector3 spawnPos2 = new Vector3(-12.5f, 0f, 21f), spawnPos3 = new Vector3(-12.5f, 0f, 26f);
    protected Vector3 spawnPos4 = new Vector3(-13.5f, 0f, 21f), spawnPos5 = new Vector3(-13.5f, 0f, 26f);

	// Use this for initialization
	void Start () {
        if (SystemSettings.Instance.GetCurrentRenderingLevel() != SystemSettings.GraphicsRenderingLevel.High || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
            return;
        }

        // If the asset or either VFX child is missing, a muzzle stays null and Update returns
        // early on every frame.
        fireGo = AssetStore.Instance.FindAsset(100000061);
        if (fireGo != null)
        {
            fireGo0 = Instantiate(fireGo, spawnPos0, CameraController.cameraRot) as GameObject;
            fireGo1 = Instantiate(fireGo, spawnPos1, CameraController.cameraRot) as GameObject;
            GameObject _childGo = GameObjectUtil.GetChildGameObject(fireGo0, "VFX", true);
            if (_childGo != null)
            {
                muzzle0 = _childGo.GetComponent<ParticleSystem>();
            }
            _childGo = GameObjectUtil.GetChildGameObject(fireGo1, "VFX", true);
            if (_childGo != null)
            {
                muzzle1 = _childGo.GetComponent<ParticleSystem>();
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (muzzle0 == null || muzzle1 == null)
        {
            return;
        }
        // lastFireTime starts at 0, so the first burst comes once Time.time passes 1 second. The
        // strict comparison waits just over fireInterval between bursts.
        if (lastFireTime + fireInterval < Time.time)
        {
            lastFireTime = Time.time;

            // nStartIndex cycles 0, 1, 2: positions 0 and 1, then 2 and 3, then 4 and 5, then back
            // to the start.
            if (nStartIndex == 0)
            {
                fireGo0.transform.position = spawnPos0;
                fireGo1.transform.position = spawnPos1;
                nStartIndex = 1;
            }
            else if (nStartIndex == 1)
            {
                fireGo0.transform.position = spawnPos2;
                fireGo1.transform.position = spawnPos3;
                nStartIndex = 2;
            }
            else if (nStartIndex == 2)
            {
                fireGo0.transform.position = spawnPos4;
                fireGo1.transform.position = spawnPos5;
                nStartIndex = 0;
            }

            muzzle0.Play();
            muzzle1.Play();
        }
	}
}
