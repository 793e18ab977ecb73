/*
 * One clickable node of the colour-and-number tree generated by MiniGame1Script. Awake restores or
 * saves its fixed colour, its fixed number and the shared answer, so the same puzzle comes back
 * across sessions. A click flips the colour of a non-fixed node and recomputes the tree from
 * LastNode back through Parent1 and Parent2. It then sets the static Correct flag that
 * MiniGame1Controller checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MiniGame1NodeController : MonoBehaviour,IPointerClickHandler
{
    public bool IsFixedColor;
    public bool IsFixedNumber;
    public MiniGame1Script.MiniGame1Node Node;
    public MiniGame1NodeController Parent1;
    public MiniGame1NodeController Parent2;
    public MiniGame1NodeController LastNode;
    /// <summary>
    /// 0 means not loaded yet. Generated answers run from 1 to 9, so 0 never clashes with a real
    /// answer.
    /// </summary>
    public static int Answer = 0;
    public static bool Correct;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsFixedColor)
        {
            Node.IsRed = !Node.IsRed;
            if (Node.IsRed)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        LastNode.Node.Number = Compute(LastNode);
        if (LastNode.Node.Number == Answer)
            Correct = true;
        else Correct = false;
        print(LastNode.Node.Number);
    }
    public int Compute(MiniGame1NodeController a)
    {
        // Nodes with no parents are leaves and keep their stored Number. Every other node first
        // overwrites both parents with their recomputed values, then combines them by colour.
        if (a.Parent1 == null && a.Parent2 == null)
            return a.Node.Number;
        a.Parent1.Node.Number = Compute(a.Parent1);
        a.Parent2.Node.Number = Compute(a.Parent2);
        return MiniGame1Script.Compute(a.Parent1.Node, a.Parent2.Node);
    }
    void Awake()
    {
        Node = new MiniGame1Script.MiniGame1Node();
        if (IsFixedColor)
        {
            string s = SQLManager.GetInstance().GetOtherInfo("MiniGame1Color" + transform.GetSiblingIndex(), string.Empty, 0, 0);
            // Anything other than "1" or "0", an empty string included, means no saved colour. The
            // colour is then taken from the generated node at this sibling index and saved.
            if (s != "1" && s != "0")
            {
                Node.IsRed = MiniGame1Script.Instance.NodeList[transform.GetSiblingIndex()].IsRed;
                // Saved inverted: "0" means red and "1" means not red, matching the read below.
                SQLManager.GetInstance().SetOtherInfo("MiniGame1Color" + transform.GetSiblingIndex(), Node.IsRed ? "0" : "1", 0, 0);
            }
            else
            {
                if (s == "1")
                    Node.IsRed = false;
                else
                    Node.IsRed = true;
            }

            if (Node.IsRed)
                transform.GetChild(0).gameObject.SetActive(true);
            else transform.GetChild(1).gameObject.SetActive(true);
        }
        else
            transform.GetChild(1).gameObject.SetActive(true);
        if (IsFixedNumber)
        {
            string s = SQLManager.GetInstance().GetOtherInfo("MiniGame1Number" + transform.GetSiblingIndex(), string.Empty, 0, 0);
            if (s == string.Empty)
            {
                Node.Number = MiniGame1Script.Instance.NodeList[transform.GetSiblingIndex()].Number;
                SQLManager.GetInstance().SetOtherInfo("MiniGame1Number" + transform.GetSiblingIndex(), Node.Number + string.Empty, 0, 0);
            }
            else
                Node.Number = System.Convert.ToInt32(s);
        }
        if (Answer == 0)
        {
            string s = SQLManager.GetInstance().GetOtherInfo("MiniGame1Answer", string.Empty, 0, 0);
            if (s == string.Empty)
            {
                Answer = MiniGame1Script.Instance.Anwser;
                SQLManager.GetInstance().SetOtherInfo("MiniGame1Answer", Answer + string.Empty, 0, 0);
            }
            else
                Answer = System.Convert.ToInt32(s);
        }
    }
}
