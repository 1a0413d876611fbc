using UnityEngine;

public class UploadArea : MonoBehaviour
{
    public TraktorInstrument instrument;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Only hay and feed packages are passed on; the instrument must carry a KUHN component.
    /// </summary>
    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("hay")|| coll.gameObject.CompareTag("feedPackage"))
        {
            Debug.Log("UPLOAD");
            instrument.GetComponent<KUHN>().Upload(coll.GetComponent<Package>());
        }
    }
}
