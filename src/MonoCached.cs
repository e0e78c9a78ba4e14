/*
 * Base class whose properties fetch the game object, transform, rigidbody and collider once and
 * return the stored reference afterwards. Subclasses such as Pipe use these in place of repeated
 * component lookups.
 */
using UnityEngine;

public class MonoCached : MonoBehaviour {
	
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject {
		get {
			// Unity's overloaded == treats a destroyed object as null, so a destroyed reference is
			// fetched again.
			if(_cachedGameObject == null) {
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}
	
	private Transform _cachedTransform;
	public Transform cachedTransform {
		get {
			if(_cachedTransform == null) {
				if (transform != null)
				{
					_cachedTransform = transform;
				}
				else
				{
					Debug.Log("Didn't have a transform " + gameObject.name);
				}
			}
			
			return _cachedTransform;
		}
	}

	private Rigidbody _cachedRigidbody;
	public Rigidbody cachedRigidbody {
		get {
			if(_cachedRigidbody == null) {
				_cachedRigidbody = rigidbody;
			}
			return _cachedRigidbody;
		}
	}

	private SphereCollider _cachedSphereCollider;
	public SphereCollider cachedSphereCollider
	{
		get
		{
			if (_cachedSphereCollider == null)
			{
				// The cast throws InvalidCastException if the attached collider is another shape;
				// the same holds for the box collider below.
				_cachedSphereCollider = (SphereCollider)collider;
			}
			return _cachedSphereCollider;
		}
	}

    private BoxCollider _cachedBoxCollider;
    public BoxCollider cachedBoxCollider
    {
        get
        {
            if (_cachedBoxCollider == null)
            {
                _cachedBoxCollider = (BoxCollider)collider;
            }
            return _cachedBoxCollider;
        }
    }

}
