/*
 * Activates only the listed triggers among those it holds and deactivates the rest; triggers
 * outside its own list are left as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class TTriggerManager : MonoBehaviour
{
    public static TTriggerManager Instance;
    public List<TTrigger> triggers;

    void Awake()
    {
        Instance = this;
    }

    public void EnableTriggersOnly(List<TTrigger> list)
    {
        foreach (TTrigger trigger in triggers)
        {
            trigger.gameObject.SetActive(list.Contains(trigger));
        }
    }
}
