/*
 * Runs a sliding pipe puzzle on a four-column grid of UI images. Start records the authored sprite
 * at each answer cell, then deals the pipe sprites into a shuffled layout with two empty cells, or
 * restores a saved one. Tapping a pipe calls Move(Transform), which either slides it at once or
 * shows direction arrows whose buttons call MoveUp, MoveRight, MoveDown or MoveLeft. Every slide
 * runs through Move(int, int), which swaps sprites rather than objects, saves PipeMap and
 * re-checks both answer lines to open or close Guizi1 and Guizi2.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class PipeGameController : MonoBehaviour
{

    /// <summary>
    /// Child 0 holds four arrow objects whose child index is the direction code Move uses: 0 up, 1
    /// right, 2 down, 3 left.
    /// </summary>
    public Transform Arrows;

    /// <summary>
    /// Children are the grid cells in row-major order, four per row; a cell's sibling index is its
    /// index into PipeMap and both answer lists.
    /// </summary>
    public Transform Pipes;

    public GameObject ReturnButton;

    public GameObject Guizi1;
    public GameObject Guizi2;

    /// <summary>
    /// Cells whose starting sprite must be back in place for line one to count as solved;
    /// LineTwoAnwserIndex does the same for line two.
    /// </summary>
    public int[] LineOneAnwserIndex;
    public int[] LineTwoAnwserIndex;

    /// <summary>
    /// Sprite name shown in each cell, or an empty string for an empty cell; this list is the saved
    /// puzzle state.
    /// </summary>
    private List<string> PipeMap;
    private List<string> LineOneAnwserString;
    private List<string> LineTwoAnwserString;
    /// <summary>
    /// Maps a sprite name to its sprite so cells can be redrawn from names; when two children share
    /// a name, the first sprite is kept.
    /// </summary>
    private Dictionary<string, Sprite> SpriteDic;

    private int selectIndex;

    private bool isActing;
    /// <summary>
    /// Setting this also blocks (true) or allows (false) clicks on the return button.
    /// </summary>
    private bool IsActing
    {
        get
        {
            return isActing;
        }
        set
        {
            ReturnButton.GetComponent<Image>().raycastTarget = !value;
            isActing = value;
        }
    }

    void Start()
    {
        // 初始化
        LineOneAnwserString = new List<string>();
        LineTwoAnwserString = new List<string>();
        SpriteDic = new Dictionary<string, Sprite>();
        // Reads the layout before any shuffle, so the answer is the sprite each answer cell has in
        // the scene. With LineOneAnwserIndex {1, 5}, LineOneAnwserString gets the names at cells 1
        // and 5 and empty strings elsewhere.
        for (int i = 0; i < Pipes.childCount; i++)
        {
            if (LineOneAnwserIndex.Contains(i))
            {
                LineOneAnwserString.Add(Pipes.GetChild(i).GetComponent<Image>().sprite.name);
            }
            else
            {
                LineOneAnwserString.Add(string.Empty);
            }

            if (LineTwoAnwserIndex.Contains(i))
            {
                LineTwoAnwserString.Add(Pipes.GetChild(i).GetComponent<Image>().sprite.name);
            }
            else
            {
                LineTwoAnwserString.Add(string.Empty);
            }

            if (!SpriteDic.ContainsKey(Pipes.GetChild(i).GetComponent<Image>().sprite.name))
            {
                SpriteDic.Add(Pipes.GetChild(i).GetComponent<Image>().sprite.name, Pipes.GetChild(i).GetComponent<Image>().sprite);
            }

        }
        // 管子位置
        string path = SQLManager.GetInstance().GetOtherInfo("PipeMap", string.Empty, 1, 2);
        // With no saved layout, cell positions are shuffled and the sprites of children 1 to
        // childCount-2 are dealt onto them. With 16 cells, 14 pipes land on startlist[0..13] and
        // startlist[14] and [15] stay empty. The result is saved at once.
        if (path == string.Empty)
        {
            System.Random rdm = new System.Random();
            PipeMap = new List<string>(new string[Pipes.childCount]);
            List<int> startlist = Enumerable.Range(0, Pipes.childCount).OrderBy(n => rdm.Next()).ToList();
            for (int i = 1; i < Pipes.childCount - 1; i++)
            {
                PipeMap[startlist[i - 1]] = Pipes.GetChild(i).GetComponent<Image>().sprite.name;
            }
            PipeMap[startlist[startlist.Count - 2]] = string.Empty;
            PipeMap[startlist[startlist.Count - 1]] = string.Empty;
            SQLManager.GetInstance().SetOtherInfo("PipeMap", JsonConvert.SerializeObject(PipeMap), 1, 2);
        }
        else
        {
            PipeMap = JsonConvert.DeserializeObject<List<string>>(path);
        }
        for (int i = 0; i < Pipes.childCount; i++)
        {
            if (PipeMap[i] != string.Empty)
            {
                Pipes.GetChild(i).GetComponent<Image>().sprite = SpriteDic[PipeMap[i]];
            }
            else
            {
                // An empty cell is hidden by an instant fade to zero alpha, so it keeps its place
                // as a slide target.
                Pipes.GetChild(i).GetComponent<Image>().DOFade(0, 0);
            }
        }

        ReturnButton.GetComponent<Image>().raycastTarget = true;

        Arrows.gameObject.SetActive(false);


    }

    /// <summary>
    /// Only orthogonal neighbours count. index % 4 stops wrap-around at row ends, and index &gt; 3
    /// and index &lt; Count - 4 guard the top and bottom rows. For cell 5 the checks are 4 (left),
    /// 6 (right), 1 (top) and 9 (bottom).
    /// </summary>
    public void Move(Transform tr)
    {
        if (!IsActing)
        {
            IsActing = true;
            Arrows.gameObject.SetActive(false);

            int index = tr.GetSiblingIndex();
            if (PipeMap[index] != "")
            {
                List<int> list = new List<int>();
                if (index % 4 != 0 && PipeMap[index - 1] == "")
                {
                    // left
                    list.Add(3);
                }
                if (index % 4 != 3 && PipeMap[index + 1] == "")
                {
                    // right
                    list.Add(1);
                }
                if (index > 3 && PipeMap[index - 4] == "")
                {
                    // top
                    list.Add(0);
                }
                if (index < PipeMap.Count - 4 && PipeMap[index + 4] == "")
                {
                    // bottom
                    list.Add(2);
                }


                // With exactly one free neighbour the pipe slides without arrows. The lock is
                // cleared through the field, not the property, so Move(int, int) can take it while
                // the return button stays unclickable.
                if (list.Count == 1)
                {
                    isActing = false;
                    switch (list[0])
                    {
                        case 0:
                            Move(index, index - 4);
                            break;
                        case 1:
                            Move(index, index + 1);
                            break;
                        case 2:
                            Move(index, index + 4);
                            break;
                        case 3:
                            Move(index, index - 1);
                            break;
                    }
                }
                else if (list.Count > 1)
                {
                    // With several free neighbours, only those arrows are shown at the tapped pipe
                    // and the cell is kept in selectIndex. The lock is released so an arrow button
                    // can start the slide.
                    Arrows.gameObject.SetActive(true);
                    for (int i = 0; i < Arrows.GetChild(0).childCount; i++)
                    {
                        if (list.Contains(i))
                        {
                            Arrows.GetChild(0).GetChild(i).gameObject.SetActive(true);
                        }
                        else
                        {
                            Arrows.GetChild(0).GetChild(i).gameObject.SetActive(false);
                        }
                    }
                    Arrows.GetChild(0).localPosition = Pipes.GetChild(index).localPosition;
                    selectIndex = index;
                    IsActing = false;
                }
                else
                {
                    // 无法移动
                    IsActing = false;
                }
            }
            else
            {
                IsActing = false;
            }
        }
    }

    /// <summary>
    /// Relies on Move(Transform) having shown this arrow only when the cell above selectIndex is
    /// empty.
    /// </summary>
    public void MoveUp()
    {
        Move(selectIndex, selectIndex - 4);
        Arrows.gameObject.SetActive(false);
    }
    public void MoveRight()
    {
        Move(selectIndex, selectIndex + 1);
        Arrows.gameObject.SetActive(false);
    }
    public void MoveDown()
    {
        Move(selectIndex, selectIndex + 4);
        Arrows.gameObject.SetActive(false);
    }
    public void MoveLeft()
    {
        Move(selectIndex, selectIndex - 1);
        Arrows.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tweens the pipe toward the target over 0.4 s and waits 450 ms so the tween has finished. It
    /// then snaps the pipe back, hides it and shows its sprite in the target cell. Cell objects
    /// never change order, so sibling indices keep matching PipeMap.
    /// </summary>
    async private void Move(int index, int targetIndex)
    {
        if (!IsActing)
        {
            IsActing = true;
            Vector3 vector3 = Pipes.GetChild(index).localPosition;
            Pipes.GetChild(index).DOLocalMove(Pipes.GetChild(targetIndex).localPosition, 0.4f).SetEase(Ease.Linear);
            await Task.Delay(450);
            Pipes.GetChild(index).DOLocalMove(vector3, 0f);
            Pipes.GetChild(index).GetComponent<Image>().DOFade(0, 0);
            Pipes.GetChild(targetIndex).GetComponent<Image>().sprite = Pipes.GetChild(index).GetComponent<Image>().sprite;
            Pipes.GetChild(targetIndex).GetComponent<Image>().DOFade(1, 0);

            PipeMap[targetIndex] = PipeMap[index];
            PipeMap[index] = string.Empty;
            SQLManager.GetInstance().SetOtherInfo("PipeMap", JsonConvert.SerializeObject(PipeMap), 1, 2);


            // Each answer cell is checked at its own position: the lists are padded so that
            // position i is cell i.
            bool lineanwser = LineOneAnwserString.Select((s, i) =>
                              {
                                  // Empty answer entries are ignored. A line is solved when every
                                  // other cell holds its authored sprite name, so pipes that share
                                  // a sprite name can stand in for each other.
                                  if (s == string.Empty)
                                  {
                                      return true;
                                  }
                                  if (s == PipeMap[i])
                                  {
                                      return true;
                                  }
                                  return false;
                              }).All(b => b);
            // When solved, the open state is stored and Guizi1 is shown. If the line later becomes
            // unsolved, Guizi1 is closed, but only if it is showing.
            if (lineanwser)
            {
                SQLManager.GetInstance().ChangeOPState(Guizi1.GetComponent<baseGuizi>().saveOpenInfoKey, 1, 2, true);
                Guizi1.SetActive(true);
            }
            else
            {

                if (Guizi1.activeSelf)
                {
                    SQLManager.GetInstance().ChangeOPState(Guizi1.GetComponent<baseGuizi>().saveOpenInfoKey, 1, 2, false);
                    Guizi1.SetActive(false);
                }
            }

            bool lineanwser2 = LineTwoAnwserString.Select((s, i) =>
                              {
                                  if (s == string.Empty)
                                  {
                                      return true;
                                  }
                                  if (s == PipeMap[i])
                                  {
                                      return true;
                                  }
                                  return false;
                              }).All(b => b);
            // Line two is handled the same way for Guizi2, independently of line one.
            if (lineanwser2)
            {
                SQLManager.GetInstance().ChangeOPState(Guizi2.GetComponent<baseGuizi>().saveOpenInfoKey, 1, 2, true);
                Guizi2.SetActive(true);
            }
            else
            {

                if (Guizi2.activeSelf)
                {
                    SQLManager.GetInstance().ChangeOPState(Guizi2.GetComponent<baseGuizi>().saveOpenInfoKey, 1, 2, false);
                    Guizi2.SetActive(false);
                }
            }

            IsActing = false;
        }

    }
}
