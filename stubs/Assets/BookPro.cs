// Stands in for the page-curl book asset's BookPro: the book, open at currentPaper.
using UnityEngine;

public class BookPro : MonoBehaviour
{
    public int currentPaper;
}
