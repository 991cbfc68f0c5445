/*
 * Pools three kinds of short-lived visuals so they are reused instead of rebuilt: item effects,
 * floating score text meshes and block effects. Each kind keeps an in-use list and an idle list. A
 * create call reactivates the first idle object at the given position, or instantiates a new one
 * from the prefab and hands it the GameBoard found on this GameObject; either way the object joins
 * the in-use list. The matching delete call, given the object's transform, moves it back to the
 * idle list. Start builds every list, so it must run before any create or delete call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {
	
	private const string className = "EffectManager";
	
	private GameBoard gameboard;
	
	public GameObject itemeffect;
	/// <summary>
	/// itemEffectArray holds effects now on screen, and itemEffectListArray holds finished ones
	/// waiting for reuse. An object sits in exactly one of them once created.
	/// </summary>
	private ArrayList itemEffectArray;
	private ArrayList itemEffectListArray;
	/// <summary>
	/// Counts instantiations only. Reuse does not raise it and delete does not lower it, so it
	/// gives the pool's total size.
	/// </summary>
	private int itemEffectTotalNum;
	
	public tk2dTextMesh addscoreTextMesh;
	private ArrayList addscoreArray;
	private ArrayList addscoreListArray;
	private int addscoreTotalNum;
	
	public GameObject blockeffect;
	private ArrayList blockeffectArray;
	private ArrayList blockeffectListArray;
	private int blockeffectTotalNum;

	// Use this for initialization
	void Start () {
		gameboard = GetComponent<GameBoard>();
		itemEffectTotalNum = 0;
		itemEffectArray = new ArrayList();
		itemEffectListArray = new ArrayList();
		
		addscoreTotalNum = 0;
		addscoreArray = new ArrayList();
		addscoreListArray = new ArrayList();
		
		blockeffectTotalNum = 0;
		blockeffectArray = new ArrayList();
		blockeffectListArray = new ArrayList();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void createItemEffect(Vector3 posit) {
			
		GameObject cItemeffect = null;
		ItemEffectController itemeffectCon = null;
		
		if(itemEffectListArray!=null) {
			if(itemEffectListArray.Count>0) {
				// Reuse takes the oldest idle entry first: with idle [A, B], A is reactivated and
				// B waits.
				cItemeffect = (GameObject) itemEffectListArray[0];
				itemEffectListArray.RemoveAt(0);
				itemeffectCon = cItemeffect.GetComponent<ItemEffectController>();
				itemeffectCon.ActiveEffect(posit);
			}
			else {
				itemEffectTotalNum++;
				// A fresh clone is already placed at posit by Instantiate, so it needs only the
				// board reference and not ActiveEffect.
				cItemeffect = (GameObject) Instantiate(itemeffect, posit, Quaternion.identity);
				itemeffectCon = cItemeffect.GetComponent<ItemEffectController>();
				itemeffectCon.setGameBoard(gameboard);
			}	
			
		}
		
		itemEffectArray.Add(cItemeffect);
		
	}
	
	public bool deleteItemEffect(Transform trans) {
		if(itemEffectArray!=null) {
			if(itemEffectArray.Count>0) {
				// Returning right after Remove keeps the enumerator from advancing over the
				// changed list.
				foreach(GameObject itemeffectobj in itemEffectArray) {
					// Matching is by Transform identity. An empty in-use list returns false
					// silently, while a transform that is not found logs and returns false.
					if(itemeffectobj.gameObject.transform==trans) {
						itemEffectArray.Remove(itemeffectobj);
						itemEffectListArray.Add(itemeffectobj);
						return true;
					}
				}
				Debug.Log("Error: Couldn't find obj");
				return false;
			}
		}
		return false;
	}
	
	public void createAddScore(Vector3 posit, int score) {
		
		tk2dTextMesh cAddScore = null;
		AddScore addscore = null;	

		if(addscoreListArray!=null) {
			if(addscoreListArray.Count>0) {
				// This pool stores tk2dTextMesh components rather than GameObjects, and
				// Instantiate on a component returns the clone's matching component.
				cAddScore = (tk2dTextMesh) addscoreListArray[0];
				addscoreListArray.RemoveAt(0);
				addscore = cAddScore.GetComponent<AddScore>();
				addscore.ActiveScore(posit);
			}
			else {
				addscoreTotalNum++;
				cAddScore = (tk2dTextMesh) Instantiate(addscoreTextMesh, posit, Quaternion.identity);		
				addscore = cAddScore.GetComponent<AddScore>();
				addscore.setGameBoard(gameboard);
			}
			// The value is set after activation, on both the reused and the new path, so a
			// recycled mesh never keeps its old number.
			addscore.setValue(score);	
		}
		
		addscoreArray.Add(cAddScore);
		
	}
	
	public bool deleteAddScore(Transform trans) {
		if(addscoreArray!=null) {
			if(addscoreArray.Count>0) {
				foreach(tk2dTextMesh addscoreobj in addscoreArray) {
					if(addscoreobj.gameObject.transform==trans) {
						addscoreArray.Remove(addscoreobj);
						addscoreListArray.Add(addscoreobj);
						return true;
					}
				}
				Debug.Log("Error: Couldn't find obj");
				return false;
			}
		}
		return false;
	}
	
	public void createBlockEffect(Vector3 posit) {
			
		GameObject cBlockeffect = null;
		BlockEffectController blockeffectCon = null;
		
		if(blockeffectListArray!=null) {
			if(blockeffectListArray.Count>0) {
				// Same first-idle reuse and instantiate-on-empty rule as the item effect pool.
				cBlockeffect = (GameObject) blockeffectListArray[0];
				blockeffectListArray.RemoveAt(0);
				blockeffectCon = cBlockeffect.GetComponent<BlockEffectController>();
				blockeffectCon.ActiveEffect(posit);
			}
			else {
				blockeffectTotalNum++;
				cBlockeffect = (GameObject) Instantiate(blockeffect, posit, Quaternion.identity);
				blockeffectCon = cBlockeffect.GetComponent<BlockEffectController>();
				blockeffectCon.setGameBoard(gameboard);
			}	
			
		}
		
		blockeffectArray.Add(cBlockeffect);
		
	}
	
	public bool deleteBlockEffect(Transform trans) {
		if(blockeffectArray!=null) {
			if(blockeffectArray.Count>0) {
				foreach(GameObject blockeffectobj in blockeffectArray) {
					if(blockeffectobj.gameObject.transform==trans) {
						blockeffectArray.Remove(blockeffectobj);
						blockeffectListArray.Add(blockeffectobj);
						return true;
					}
				}
				Debug.Log("Error: Couldn't find obj");
				return false;
			}
		}
		return false;
	}
	
}
