/*
 * Keeps an array that is handed in once and gives its objects out in round-robin order, wrapping
 * to index 0 after the last. It can also find an object by exact z position. GetNext needs
 * PopulatePool to have run first.
 */
using UnityEngine;

public class ObjectPool {

	private int _poolSize;
	private GameObject[] objects;
	private bool populated;

	private int currentIndex;

	public ObjectPool() {
		populated = false;
	}

	public GameObject GetNext() {
		GameObject item = objects[currentIndex];
		incrementIndex();
		return item;
	}

	public void PopulatePool(GameObject[] objects) {
		// Later calls are ignored, so the first array stays in the pool.
		if (!populated) {
			this.objects = objects;
			this._poolSize = objects.Length;
			populated = true;
		}
	}

	public GameObject GetSpecificObjectFromZ(float z) {
		for (int i = 0; i < _poolSize; i++) {
			if (objects [i].transform.position.z == z) {
				return objects [i];
			}
		}
		return null;
	}

	private void incrementIndex() {
		if (currentIndex == _poolSize - 1) {
			currentIndex = 0;
		} else {
			currentIndex++;
		}
	}

}
