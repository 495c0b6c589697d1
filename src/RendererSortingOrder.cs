/*
 * Applies the configured sorting layer name and order to this GameObject's Renderer in Awake.
 * Apply can be called again after the fields change.
 */
using UnityEngine;

public class RendererSortingOrder : MonoBehaviour {

	public int sorting_order;
	public string sorting_layer_name;

	public RendererSortingOrder () {

	}

	public void Awake () {
		this.Apply();
	}

	public void Apply () {
		this.GetComponent<Renderer>().sortingLayerName = this.sorting_layer_name;
		this.GetComponent<Renderer>().sortingOrder = this.sorting_order;
	}
}
