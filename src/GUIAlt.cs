/*
 * Shows the active StateManager's altitude in feet (metres divided by 0.3048) on a GUIText or
 * TextMesh. A coroutine refreshes it every half second; enabling starts it and disabling stops it.
 */
using UnityEngine;
using System.Collections;

public class GUIAlt : MonoBehaviour
{
	#region Fields
	
	#region Public Fields

    public Material GreenMaterial;
    
    public Material RedMaterial;
    

	#endregion // Public Fields
	
	#endregion // Fields
		
	#region Methods
	
	#region Private Methods		
	
	#region Coroutine 
	
	void OnEnable() {
		// GUIText wins if both exist; with neither, no coroutine runs.
		if(GetComponent<GUIText>()!=null){
			StartCoroutine("updateValueGuiText");
		}else if(GetComponent<TextMesh>()!=null){
			StartCoroutine("updateValueTextMesh");
		}
	}
	
	void OnDisable() {
		// Both are stopped by name, which matches how they were started.
		StopCoroutine("updateValueGuiText");
		StopCoroutine("updateValueTextMesh");
	}
	
	
	System.Collections.IEnumerator updateValueTextMesh() {
		while(true){
			// With no active StateManager, the previous text stays.
			if(StateManager.ActiveStateManager!=null){
				// Whole number, no separators: 1000 becomes "3281".
				GetComponent<TextMesh>().text = string.Format("{0:0}",StateManager.ActiveStateManager.Altitude/0.3048f);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

    

	System.Collections.IEnumerator updateValueGuiText() {
		while(true){
			if(StateManager.ActiveStateManager!=null){
				// Adds separators: 1000 becomes "3,281".
				GetComponent<GUIText>().text = string.Format("{0:#,##0}",StateManager.ActiveStateManager.Altitude/0.3048f);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	#endregion // Coroutine		
    

	#endregion // Private Methods
	
	#endregion // Methods	
}
