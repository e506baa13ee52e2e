/*
 * Copies the chosen axes of a given position onto this transform, leaving the other axes
 * untouched; CameraSlowFollow calls it each frame.
 */
using UnityEngine;

public class PositionSyncronizer : MonoBehaviour {

    public bool xPos;
    public bool yPos;

    public void SyncPosition(Vector3 newPos)
    {
        if(xPos)
        {
            transform.position = new Vector3(newPos.x, transform.position.y, transform.position.z);
        }

        if(yPos)
        {
            transform.position = new Vector3(transform.position.x, newPos.y, transform.position.z);
        }
    }
}
