using UnityEngine;

/// <summary>
/// Shades the mesh black to white by local vertex height once at start; heights of 0 or below are
/// black and heights of 1 or above are white, since Color.Lerp clamps.
/// </summary>
public class DrawMeshVertex : MonoBehaviour {
    public Vector3[] vertices;
    public float explosionRadius = 5;

    // Use this for initialization
    void Start () {
        //get the mesh
        Mesh theMesh = GetComponent<MeshFilter>().mesh;
        //update the local vertices variable
        vertices = theMesh.vertices;
        //make an array for the colours based 
        //off the size of the vertices
        Color[] theColour = new Color[vertices.Length];
        //loop through the colour array here
        for (int i = 0; i < vertices.Length; i++)
        {
            //update the array with a colour
            theColour[i] = Color.Lerp(Color.black, Color.white, vertices[i].y);
        }
        //update mesh colours
        theMesh.colors = theColour;
	}
}
