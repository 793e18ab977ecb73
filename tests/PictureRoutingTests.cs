/*
 * Drives four puzzle steps the way a player would: linked picture tiles, a swappable number grid,
 * a figure-routing lock and an item slot. Each helper builds the child hierarchy the step reads by
 * name, then advances frames so the step can set up before the tests inspect it. Shown reads
 * whichever single child is active, which is how tile and cell values are checked. Every puzzle is
 * given CallOverMethodString "5", so Solved reads the same flag for all of them. Slot tests fill
 * and select the inventory through Hold, and RestartStore reloads the saved store to check
 * persistence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Linked pictures, number swap, figure routing and the item slot.</summary>
public class PictureRoutingTests : LevelTestBase
{
    static bool Solved() => SQLManager.GetInstance().GetOverGuiZi(1, 1, 5) == 1;

    // The name of the one shown child, which is what the player sees on a tile or cell.
    static string Shown(Transform t) => t.Cast<Transform>().Single(c => c.gameObject.activeSelf).name;

    /// <summary>
    /// Each tile gets pictures "1" to "4", of which one is shown; start deals the first picture of
    /// each tile and ans needs all four tiles on 2. One frame lets the step apply start before the
    /// caller reads the tiles.
    /// </summary>
    static Change_picture_s11_guizi3 Pictures(params int[] start)
    {
        var p = Step<Change_picture_s11_guizi3>("pictures", null, c =>
        {
            c.CallOverMethodString = "5";
            c.start = start;
            c.ans = new[] { 2, 2, 2, 2 };
            c.item_btn = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                c.item_btn[i] = Child("tile" + i, c.transform).transform;
                for (int n = 1; n <= 4; n++) Child("" + n, c.item_btn[i]);
            }
        });
        EngineLoop.Frame();
        return p;
    }

    static string Tiles(Change_picture_s11_guizi3 p) => string.Concat(p.item_btn.Select(Shown));

    [Fact]
    public void Each_tile_moves_its_linked_tile_and_matching_pictures_open_the_step()
    {
        // From 1111, tapping tile 0 advances itself and its linked tile 2, giving 2121; tapping
        // tile 1 advances tiles 1 and 3, giving 2222, which is the answer.
        var p = Pictures(1, 1, 1, 1);
        Assert.Equal("1111", Tiles(p));

        Click(p.item_btn[0], 0);
        Assert.Equal("2121", Tiles(p));
        Assert.False(Solved());
        Click(p.item_btn[1], 0);

        Assert.Equal("2222", Tiles(p));
        Assert.True(Solved());
    }

    [Fact]
    public void Reopening_unsolved_pictures_deals_the_start_again_and_a_tap_still_moves_once()
    {
        // From 4111, tapping tile 3 moves it 1 to 2 and wraps its linked tile 0 from 4 to 1,
        // giving 1112. After re-enabling, the unsolved step deals 4111 again, and the same tap
        // still gives 1112, so each tap advances each tile only once.
        var p = Pictures(4, 1, 1, 1);
        Click(p.item_btn[3], 0);
        Assert.Equal("1112", Tiles(p));

        p.gameObject.SetActive(false);
        p.gameObject.SetActive(true);
        Assert.Equal("4111", Tiles(p));
        Click(p.item_btn[3], 0);
        Assert.Equal("1112", Tiles(p));
    }

    // Rows and columns of this layout each add up to 10.
    static readonly int[] Latin = { 1, 2, 3, 4, 2, 3, 4, 1, 3, 4, 1, 2, 4, 1, 2, 3 };

    /// <summary>
    /// Cells "1" to "16" under btn each hold number children "1" to "4"; seleRoot holds one outline
    /// per cell. numb is the pool of numbers dealt into the cells, and ansNumb 10 is the sum every
    /// row and column must reach.
    /// </summary>
    static changePosOP_shudu Grid()
    {
        var g = Step<changePosOP_shudu>("shudu", null, c =>
        {
            c.CallOverMethodString = "5";
            c.ansNumb = 10;
            c.numb = new List<int>(Latin);
            var cells = Child("btn", c.transform).transform;
            var outlines = Child("seleRoot", c.transform).transform;
            for (int i = 1; i <= 16; i++)
            {
                var cell = Child("" + i, cells).transform;
                for (int n = 1; n <= 4; n++) Child("" + n, cell);
                Child("" + i, outlines);
            }
        });
        EngineLoop.Frame();
        return g;
    }

    /// <summary>
    /// A cell's value is the name of its shown child, parsed as an integer.
    /// </summary>
    static int Cell(changePosOP_shudu g, int i) => int.Parse(Shown(g.transform.Find("btn/" + i)));
    static void Tap(changePosOP_shudu g, int i) => Click(g.transform.Find("btn/" + i), 0);

    // Swaps cells, as a player would, until the grid shows the layout.
    static void Arrange(changePosOP_shudu g, int[] layout)
    {
        // Cells before i are already settled, so the needed number is taken from some later cell j
        // and swapped in with two taps. First throws if no later cell holds it, so a layout must
        // contain the same numbers as numb: Latin, rows and columns each hold four of every number
        // from 1 to 4.
        for (int i = 1; i <= 16; i++)
        {
            if (Cell(g, i) == layout[i - 1]) continue;
            int j = Enumerable.Range(i + 1, 16 - i).First(k => Cell(g, k) == layout[i - 1]);
            Tap(g, i);
            Tap(g, j);
        }
    }

    [Fact]
    public void Swapping_numbers_until_every_row_and_column_adds_up_opens_the_box()
    {
        var g = Grid();
        Arrange(g, Latin);
        // Cells 1 and 8 both hold 1: swapping them keeps the answer, in case the shuffle dealt it.
        if (!Solved()) { Tap(g, 1); Tap(g, 8); }

        Assert.Equal(Latin, Enumerable.Range(1, 16).Select(i => Cell(g, i)));
        Assert.True(Solved());
    }

    [Fact]
    public void A_tap_outlines_a_cell_a_second_cancels_it_and_a_tap_on_another_swaps_them()
    {
        var g = Grid();
        // One tap outlines a cell and a second tap on the same cell removes the outline without
        // swapping; tapping cell 1 and then cell 2 swaps their numbers and hides the outline.
        int one = Cell(g, 1), two = Cell(g, 2);
        Tap(g, 1);
        Assert.True(g.transform.Find("seleRoot/1").gameObject.activeSelf);
        Tap(g, 1);
        Assert.False(g.transform.Find("seleRoot/1").gameObject.activeSelf);
        Assert.Equal((one, two), (Cell(g, 1), Cell(g, 2)));

        Tap(g, 1);
        Tap(g, 2);
        Assert.Equal((two, one), (Cell(g, 1), Cell(g, 2)));
        Assert.False(g.transform.Find("seleRoot/1").gameObject.activeSelf);
    }

    [Fact]
    public void Rows_or_columns_alone_adding_up_do_not_open_the_box()
    {
        var g = Grid();
        // In rows, every row is 1, 2, 3, 4 and sums to 10, but each column repeats one number and
        // sums to 4, 8, 12 or 16; columns is the transpose, so only its columns reach 10.
        var rows = new[] { 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4 };
        var columns = new[] { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4 };
        // Each pair holds two equal numbers in that layout: cells 1 and 5 in rows, cells 1 and 2
        // in columns. Flag 5 is cleared first, so only the check after that final swap is
        // asserted.
        foreach (var (layout, a, b) in new[] { (rows, 1, 5), (columns, 1, 2) })
        {
            Arrange(g, layout);
            SQLManager.GetInstance().SaveOverGuiZi(1, 1, 5, 0);
            // Two equal numbers: the layout stays and is checked once more.
            Tap(g, a);
            Tap(g, b);
            Assert.False(Solved());
        }
    }

    // The routing lock: figure i walks right from (0, -2i) into tile i at (1, -2i); a tile shows one
    // of its turn pieces ("3" turns a figure down into goal i below it, "6" stops it) and is wired
    // as a button. The goals ("11", "22", "33") each have a light.
    static MieBaJiGuan Lock(params int[] pieces)
    {
        var l = Step<MieBaJiGuan>("jiguan", null, c =>
        {
            c.CallOverMethodString = "5";
            // Startindexs picks the piece shown on each tile; piece 1 shows "3" and piece 2 shows
            // "6", as the swap test's ("6", "3") result after exchanging tiles with pieces 1 and 2
            // confirms.
            c.Startindexs = pieces;
            c.btns = new Transform[3];
            c.showItem = Child("selected", c.transform).transform;
            var men = new GameObject[3];
            var lights = new GameObject[3];
            var trails = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                c.btns[i] = Child("tile" + i, c.transform).transform;
                c.btns[i].localPosition = new Vector3(1, -2 * i, 0);
                foreach (var piece in new[] { "3", "6" }) Child(piece, c.btns[i]).AddComponent<Collider2D>().isTrigger = true;
                c.btns[i].gameObject.AddComponent<Button>().onClick.AddListener(() => c.BntClick(n));
                var start = Child("start" + (i + 1), c.transform).transform;
                start.localPosition = new Vector3(0, -2 * i, 0);
                men[i] = Child("man" + (i + 1), start);
                // Each figure needs a Rigidbody2D and a MieBa to move; the trails are separate
                // objects handed to the step as tr1 to tr3.
                men[i].AddComponent<Rigidbody2D>();
                men[i].AddComponent<MieBa>();
                var goal = Child("" + 11 * (i + 1), c.transform);
                goal.transform.localPosition = new Vector3(1, -2 * i - 1, 0);
                goal.AddComponent<Collider2D>().isTrigger = true;
                lights[i] = Child("light", goal.transform);
                trails[i] = new GameObject("trail");
                trails[i].AddComponent<TrailRenderer>();
            }
            (c.man1, c.man2, c.man3) = (men[0], men[1], men[2]);
            (c.d1, c.d2, c.d3) = (lights[0], lights[1], lights[2]);
            (c.tr1, c.tr2, c.tr3) = (trails[0], trails[1], trails[2]);
        });
        // Runs 0.2 s of frames after creation before the lock is returned.
        EngineLoop.RunFor(0.2f);
        return l;
    }

    // A figure told by hand what it ran into, to try the rules of each piece.
    static void Meet(GameObject man, Transform thing) => man.SendMessage("OnTriggerEnter2D", thing.GetComponent<Collider2D>());
    static void Meet(GameObject man, MieBaJiGuan l, string thing) => Meet(man, l.transform.Find(thing));
    /// <summary>
    /// MieBa.speed is the figure's current walking direction, Vector2.zero once it is stopped.
    /// </summary>
    static Vector2 Speed(GameObject man) => man.GetComponent<MieBa>().speed;

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void Figures_walk_into_the_tiles_and_all_reaching_their_own_goals_open_the_lock(int piece, bool right)
    {
        // With piece 1 every tile shows "3", so each figure turns down into its own goal and all
        // three lights come on; with piece 2 every tile shows "6" and no light comes on.
        var l = Lock(piece, piece, piece);
        EngineLoop.RunFor(1.2f);
        Assert.Equal(new[] { right, right, right }, new[] { l.d1, l.d2, l.d3 }.Select(d => d.activeSelf));
        Assert.False(Solved());

        // The first trail flickers for 0.6 s before the lock opens.
        EngineLoop.RunFor(0.8f);
        Assert.Equal(right, Solved());
    }

    [Fact]
    public void A_turn_piece_turns_only_the_ways_it_is_open_and_stops_the_rest()
    {
        var l = Lock(1, 2, 2);
        // After meeting a turn piece and then one stop piece, man1 keeps walking right; a further
        // stop piece brings it to zero.
        Meet(l.man1, l.btns[0].Find("3"));
        Meet(l.man1, l.btns[1].Find("6"));
        Assert.Equal(Vector2.right, Speed(l.man1));
        Meet(l.man1, l.btns[2].Find("6"));
        Assert.Equal(Vector2.zero, Speed(l.man1));
    }

    [Fact]
    public void Swapping_two_tiles_restarts_every_figure_and_clears_the_goals()
    {
        // man1 meets goal 11, lighting d1; man2 is pushed to x 50, and its current trail go2 is
        // kept for comparison.
        var l = Lock(1, 2, 1);
        Meet(l.man1, l, "11");
        l.man2.transform.localPosition = new Vector3(50, 0, 0);
        var oldTrail = l.go2;

        // The first tap shows the selection marker at tile 0's position; the second tap swaps the
        // two tiles' pieces, hides the marker, clears the lights and sends every figure back to
        // its start.
        Click(l.btns[0], 0);
        Assert.True(l.showItem.gameObject.activeSelf);
        Assert.Equal(l.btns[0].localPosition, l.showItem.localPosition);
        Click(l.btns[1], 0);

        Assert.Equal(("6", "3"), (Shown(l.btns[0]), Shown(l.btns[1])));
        Assert.False(l.showItem.gameObject.activeSelf);
        Assert.False(l.d1.activeSelf);
        Assert.InRange(l.man2.transform.localPosition.x, 0, 0.1f);
        // The old trail is destroyed only by the next frame, after which Unity's == null holds; a
        // new go2 is parented to man2.
        EngineLoop.Frame();
        Assert.True(oldTrail == null);
        Assert.Equal(l.man2.transform, l.go2.transform.parent);

        // Another figure's goal stops a figure without lighting.
        Meet(l.man2, l, "11");
        Assert.Equal(Vector2.zero, Speed(l.man2));
        Assert.False(l.d1.activeSelf);
    }

    // A slot that takes the key "g1_key"; completing it saves step flag 5.
    static PutItemopMore Slot(System.Action<PutItemopMore> more = null)
    {
        // itemRoot/g1_key is the hidden picture of the placed item, and "click" is the tap target;
        // more runs inside the builder, before the frame that starts the step.
        var s = Step<PutItemopMore>("slot", null, c =>
        {
            c.CallOverMethodString = "5";
            c.saveOpenInfoKey = "g1_s1_slot";
            c.DefaultValue = true;
            c.useItems = new[] { "g1_key" };
            Child("g1_key", Child("itemRoot", c.transform).transform).SetActive(false);
            Child("click", c.transform);
            more?.Invoke(c);
        });
        EngineLoop.Frame();
        return s;
    }

    static bool Placed(PutItemopMore s) => s.transform.Find("itemRoot/g1_key").gameObject.activeSelf;

    [Fact]
    public void Putting_the_selected_item_in_its_slot_shows_and_saves_it_and_opens_the_step()
    {
        var slot = Slot();
        Hold("g1_key");
        Click(slot.transform.Find("click"));

        Assert.True(Placed(slot));
        Assert.True(Solved());
        Assert.Equal(0, Held("g1_key"));
        RestartStore();
        // The placed state is stored under the item name followed by saveOpenInfoKey, here
        // "g1_keyg1_s1_slot", and survives a store restart.
        Assert.True(SQLManager.GetInstance().GetPutItemState("g1_keyg1_s1_slot", 1, 1));
    }

    [Fact]
    public void A_placed_item_is_shown_again_on_reload_and_not_placed_twice()
    {
        var slot = Slot();
        // Two keys are held and one is used; after the reload the slot shows the key from the
        // start, and a further click leaves the count at 1.
        Hold("g1_key", 2);
        Click(slot.transform.Find("click"));
        Object.DestroyImmediate(slot.gameObject);
        RestartStore();

        slot = Slot();
        Assert.True(Placed(slot));
        Click(slot.transform.Find("click"));
        Assert.Equal(1, Held("g1_key"));
    }

    [Fact]
    public void A_slot_refuses_other_items_and_waits_for_its_prerequisite()
    {
        var nothing = new GameObject("nothing");
        nothing.SetActive(false);
        // Holding a different item shows noNothingToPutOBJ; holding the key while prerequisite
        // flag 4 is unset raises cantOPEvent, places nothing and keeps the key. Once flag 4 is
        // saved, the same click places the key and completes the step.
        var slot = Slot(c => { c.noNothingToPutOBJ = nothing; c.isCheck = true; c.checkStringList = new[] { "4" }; });
        int refused = 0;
        slot.cantOPEvent += () => refused++;

        Hold("g1_rope");
        Click(slot.transform.Find("click"));
        Assert.True(nothing.activeSelf);
        Hold("g1_key");
        Click(slot.transform.Find("click"));
        Assert.Equal(1, refused);
        Assert.False(Placed(slot));
        Assert.Equal(1, Held("g1_key"));

        SQLManager.GetInstance().SaveOverGuiZi(1, 1, 4, 1);
        Click(slot.transform.Find("click"));
        Assert.True(Placed(slot) && Solved());
    }

    [Fact]
    public void A_flying_item_lands_after_its_flight_and_then_opens_the_step()
    {
        // With putFlyAnim the click, made with a wait of 0, leaves the key unplaced; it lands and
        // completes the step within 0.6 s.
        var slot = Slot(c => c.putFlyAnim = true);
        Hold("g1_key");
        Click(slot.transform.Find("click"), 0);
        Assert.False(Placed(slot));
        EngineLoop.RunFor(0.6f);
        Assert.True(Placed(slot) && Solved());
    }

    // Gets the item into the inventory bar and selects its slot there.
    static void Hold(string item, int count = 1)
    {
        // The level and inventory bar are built only if no uiManager exists yet; clicking the
        // item's entry in the bar's content selects it.
        if (uiManager.instance == null)
        {
            Level();
            Inventory();
        }
        gameSceneManager.instance.getItem(null, item, count);
        Click(uiManager.instance.content.Find(item), 0);
    }

    static int Held(string item) => SQLManager.GetInstance().GetItemCount(item);
}
