/*
 * Scene singleton that gathers the ShipTrigger components beneath it at Awake and restarts them by
 * object name.
 */
using UnityEngine;
using DG.Tweening;
using SoulEngine;
using BlackHole;

public class ShipAIManager : UnitySingleton<ShipAIManager>
{
    private ShipTrigger[] pathManagers;

    protected override void Awake()
    {
        pathManagers = GetComponentsInChildren<ShipTrigger>();
    }

	private void Start ()
    {
	}
	
	private void Update ()
    {
	}

    /// <summary>
    /// Every ShipTrigger whose object name matches is restarted; no match does nothing.
    /// </summary>
    public void ReStart(string name)
    {
        Debug.LogError("ReStart ==== " + name);

        if (pathManagers.Length > 0)
        {
            for (int i = 0; i < pathManagers.Length; i++)
            {
                if (pathManagers[i].name == name)
                {
                    pathManagers[i].ReStart();
                }
            }
        }
    }
}
