/*
 * Swaps the intact child 0 for the fractured child 1 and pushes the fragments apart from the given
 * point. After 2 seconds it shows the intact child again, hides the fragments and zeroes their
 * local position and rotation so they can be used again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InBarrierDestroy : MonoBehaviour
{
    public void FractureActive(Vector3 force)
    {
        StartCoroutine(ExplosionFracture(force));
    }

    IEnumerator ExplosionFracture(Vector3 forcePosition)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        Collider[] colliders = transform.GetChild(1).GetComponentsInChildren<Collider>();
        foreach (Collider collider in colliders)
        {
            Rigidbody rigidbody = collider.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                // The explosion has force 1000 and radius 12; rigidbodies beyond 12 units from the
                // point get no force.
                rigidbody.AddExplosionForce(1000, forcePosition, 12f);
            }
        }
        yield return new WaitForSeconds(2f);

        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);


        // Fragments are reset after being hidden, so they start from their rest pose the next time
        // the fracture runs.
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            transform.GetChild(1).GetChild(i).transform.localPosition = Vector3.zero;
            transform.GetChild(1).GetChild(i).transform.localEulerAngles = Vector3.zero;
        }
    }
}
