/*
 * Pressing Space spawns a copy of testObject at a random spot and destroys it five seconds later.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public GameObject testObject;
    private void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The int overload of Random.Range excludes the maximum, so x runs from -20 to 19.
            Vector3 position = new Vector3(Random.Range(-20, 20), Random.Range(-15, 15), Random.Range(0, 30));

            GameObject test = Instantiate(testObject, position, Quaternion.identity);

            Destroy(test, 5f);
        }
    }
}
