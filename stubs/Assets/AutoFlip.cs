// Stands in for the page-curl book asset's AutoFlip: flips the book's pages, each taking PageFlipTime seconds.
using UnityEngine;

public class AutoFlip : MonoBehaviour
{
    public float PageFlipTime = 1;
}
