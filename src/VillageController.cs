/*
 * Places a 4 by 3 grid of copies of house at height 0, 25 units apart, around this object's x and
 * z.
 */
using UnityEngine;

public class VillageController : MonoBehaviour {

    public GameObject house;
    const int NUM_HOUSES_X = 4;
    const int NUM_HOUSES_Z = 3;
    const float spacing = 25;


    void Start () {

        for(int i=0; i<NUM_HOUSES_X; i++) {
            for(int j=0; j<NUM_HOUSES_Z; j++) {
                GameObject newHouse = Instantiate(house);
                // The offsets are -50 to 25 in x and -37.5 to 12.5 in z.
                float xPos = gameObject.transform.position.x + (i-2f) * spacing;
                float zPos = gameObject.transform.position.z + (j-1.5f) * spacing;
                newHouse.transform.position = new Vector3(xPos,0,zPos);
            }
        }
    }

}
