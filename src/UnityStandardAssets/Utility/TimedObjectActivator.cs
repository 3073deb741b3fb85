using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
 
namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Every entry is scheduled once, in Awake. All delays count from Awake, not from the previous
	/// entry.
	/// </summary>
	public class TimedObjectActivator : MonoBehaviour
	{
	    // This class handle the activation and deactivation of objects and components over time.
	 
	 
	    // An entry in the look up table of objects
	    [Serializable]
	    public class Entry
	    {
	        public GameObject target; // The target object that will be affected
	        public Action action; // Wheter to activate or deactivate
	        public float delay; // The delay in seconds from the Awake() call
	    }
	 
	 
	    // The list of objects to activate or deactivate and the delay in seconds
	    [Serializable]
	    public class Entries
	    {
	        public Entry[] entries;
	    }
	 
	 
	    // Actions that can be performed on an object
	    public enum Action
	    {
	        /// <summary>
	        /// Serialized as an int, so reordering these members changes what existing entries do.
	        /// </summary>
	        Activate,
	        Deactivate,
	        Destroy,
	        ReloadLevel,
	        Call,
	    }
	 
	 
	    // The entries in the lookup table
	    public Entries entries = new Entries();
	 
	    /// <summary>
	    /// entries.entries must be non-null. An empty array schedules nothing.
	    /// </summary>
	    void Awake()
	    {
	        // foreach loop on entries in the data
	        foreach (Entry entry in entries.entries)
	        {
	            switch (entry.action)
	            {
	                // Activate action
	                case Action.Activate:
	                    // Coroutines end if this object is disabled or destroyed, so pending
	                    // activations would never run.
	                    StartCoroutine(Activate(entry));
	                    break;
	 
	                // Deactivate action
	                case Action.Deactivate:
	                    StartCoroutine(Deactivate(entry));
	                    break;
	 
	                // Destroy action
	                case Action.Destroy:
	                    // The engine schedules this destruction itself, so it needs no coroutine
	                    // here.
	                    Object.Destroy(entry.target, entry.delay);
	                    break;
	 
	                case Action.ReloadLevel:
	                    StartCoroutine(ReloadLevel(entry));
	                    break;
	            }
	        }
	    }
	 
	    // Activates the target object after the delay
	    IEnumerator Activate(Entry entry)
	    {
	        yield return (new WaitForSeconds(entry.delay));
	        // target must be assigned; a null target throws only when the delay elapses.
	        entry.target.SetActive(true);
	    }
	 
	    // Deactivates the target object after the delay
	    IEnumerator Deactivate(Entry entry)
	    {
	        yield return (new WaitForSeconds(entry.delay));
	        entry.target.SetActive(false);
	    }
	 
	    // Reload level
	    IEnumerator ReloadLevel(Entry entry)
	    {
	        yield return new WaitForSeconds(entry.delay);
	        // Reloads the current scene by index, which discards this component and any coroutines
	        // still waiting.
	        Application.LoadLevel(Application.loadedLevel);
	    }
	 
	}
}
