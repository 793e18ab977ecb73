/*
 * Builds each puzzle close-up in code from bare GameObjects, filling the fields an inspector would
 * fill, then drives it with simulated clicks and engine frames and checks its images, hotspots and
 * what it wrote to the SQLManager save store. Most builders share two fields: ret, the return
 * button whose Image raycastTarget Wait polls, and opened, which counts clicks on the hidden prize
 * objects. A builder such as Pipes, Shelf or Knobs must therefore run before Play or the
 * assertions. Tests that destroy a puzzle and call RestartStore before rebuilding it check that
 * its layout or state comes back only from the save.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>The dedicated puzzles.</summary>
public class PuzzleTests : TestBase
{
    /// <summary>
    /// Tests compare these sprites with Assert.Same, which relies on repeated loads of one name
    /// giving back the same asset.
    /// </summary>
    static Sprite Sp(string name) => Resources.Load<Sprite>("test/" + name);

    /// <summary>
    /// Adds an Image to the object made by Child; the puzzles are checked through this Image's
    /// sprite, colour alpha, fillAmount and raycastTarget.
    /// </summary>
    static Image Img(string name, Transform parent) => Child(name, parent).AddComponent<Image>();

    /// <summary>
    /// Return button of the puzzle built last; Wait reads its Image, so a builder must call Return
    /// before Play is used.
    /// </summary>
    GameObject ret;

    /// <summary>
    /// Each call replaces ret, so Wait watches the button of the newest puzzle, not of one built
    /// earlier in the same test.
    /// </summary>
    GameObject Return() => ret = Img("return", null).gameObject;

    // Runs frames until the puzzle takes clicks again: it blocks its return button while it acts.
    void Wait()
    {
        EngineLoop.RunUntil(() => ret.GetComponent<Image>().raycastTarget, 3);
        // A short extra run after the button is clickable lets the state settle before the
        // assertions read it.
        EngineLoop.RunFor(0.05f);
    }

    void Play(GameObject go)
    {
        // Play is the click-then-settle step; tests that need to see a puzzle in the middle of an
        // action call Click directly and skip Wait.
        Click(go, 0.05f);
        Wait();
    }

    void Play(Component c) => Play(c.gameObject);

    /// <summary>
    /// xUnit makes a new test class instance for each test, so this count starts at 0 in every
    /// test. Assert.Equal(1, opened) checks that the prize fired exactly once.
    /// </summary>
    int opened;

    // The hidden object a solved puzzle clicks; here its clicks are counted.
    GameObject Prize()
    {
        // The prize stays inactive. Only calls to its Button's listener are counted, so a puzzle
        // that invokes its onClick shows up in opened.
        var go = new GameObject("click");
        go.SetActive(false);
        OnClick(go, () => opened++);
        return go;
    }

    /// <summary>
    /// Every clickable in these setups is a Button with a single listener. This is how a click
    /// reaches puzzle methods such as Move, MoveUp or Restart.
    /// </summary>
    static void OnClick(GameObject go, UnityAction action) => go.AddComponent<Button>().onClick.AddListener(action);

    // ---- Pipes: a 4x4 grid; cells 1 and 2 hold line one's "h" tiles, cell 3 line two's "x".

    PipeGameController pipe;
    /// <summary>
    /// Cells in row-major order: cell i sits at column i % 4 and row i / 4, 100 units apart.
    /// </summary>
    GameObject[] cells;
    GameObject cabinet1, cabinet2;

    // The pipe close-up; saved is a saved layout, "." an empty cell.
    void Pipes(string saved = null)
    {
        // The saved layout is written before the controller is made, under PipeMap for level 1,
        // scene 2. Each character becomes the name of sprite test/<char>, and '.' becomes an empty
        // string, so "yh." is stored as the y name, the h name and "".
        if (saved != null)
            SQLManager.GetInstance().SetOtherInfo("PipeMap",
                JsonConvert.SerializeObject(saved.Select(c => c == '.' ? "" : Sp(c.ToString()).name)), 1, 2);
        // A cabinet is a hidden baseGuizi keyed by its save key, so a test can see the puzzle show
        // it and read the key's stored state.
        GameObject Cabinet(string key, Transform parent)
        {
            var go = Child(key, parent);
            go.SetActive(false);
            var step = go.AddComponent<baseGuizi>();
            step.saveOpenInfoKey = key;
            return go;
        }
        pipe = Make<PipeGameController>("pipes", null, p =>
        {
            p.ReturnButton = Return();
            p.Pipes = Child("grid", p.transform).transform;
            cells = Enumerable.Range(0, 16).Select(i =>
            {
                var img = Img("cell" + i, p.Pipes);
                // Every cell starts with a tile sprite, even one that a saved layout marks empty.
                // The tests detect an empty cell by alpha 0, not by its sprite.
                img.sprite = Sp(i == 1 || i == 2 ? "h" : i == 3 ? "x" : "y");
                // Rows go downward: cell 5 is at (5 % 4 * 100, -(5 / 4) * 100) = (100, -100).
                img.transform.localPosition = new Vector3(i % 4 * 100, -(i / 4) * 100);
                // A tap only names the tile. The controller decides where the tile goes from its
                // free neighbours, or shows the arrows when there is more than one choice.
                OnClick(img.gameObject, () => p.Move(img.transform));
                return img.gameObject;
            }).ToArray();
            p.Arrows = Child("arrows", p.transform).transform;
            var arrows = Child("at", p.Arrows).transform;
            // The arrows become children 0 to 3 of "at" in the order up, right, down, left, and
            // the two-free-sides test relies on that order.
            foreach (var move in new UnityAction[] { p.MoveUp, p.MoveRight, p.MoveDown, p.MoveLeft })
                OnClick(Child("arrow", arrows), move);
            p.Guizi1 = cabinet1 = Cabinet("g1_s2_pipe1", p.transform);
            p.Guizi2 = cabinet2 = Cabinet("g1_s2_pipe2", p.transform);
            // Line one is complete when cells 1 and 2 both hold h tiles, and line two when cell 3
            // holds the x tile.
            p.LineOneAnwserIndex = new[] { 1, 2 };
            p.LineTwoAnwserIndex = new[] { 3 };
        });
        EngineLoop.RunFor(0.05f);
    }

    List<string> SavedPipes() =>
        JsonConvert.DeserializeObject<List<string>>(SQLManager.GetInstance().GetOtherInfo("PipeMap", "", 1, 2));

    [Fact]
    public void Pipes_sliding_the_last_tile_of_a_line_opens_its_cabinet_and_sliding_away_shuts_it()
    {
        // Index by index: cell 1 holds h, cell 2 is empty, cell 6 holds h and cell 3 holds y. Cell
        // 6 lies directly below the gap (6 - 4 = 2), so tapping it slides the h up into cell 2.
        // Line one is then complete, while line two still lacks its x.
        Pipes("yh.yyyhyyyyyyyx.");
        Play(cells[6]);
        Assert.True(cabinet1.activeSelf);
        Assert.False(cabinet2.activeSelf);
        Assert.Same(Sp("h"), cells[2].GetComponent<Image>().sprite);
        Assert.Equal(0, cells[6].GetComponent<Image>().color.a);
        // The move is saved at once: entry 2 now names the h sprite and entry 6 is empty.
        Assert.Equal(Sp("h").name, SavedPipes()[2]);
        Assert.Equal("", SavedPipes()[6]);
        Assert.True(SQLManager.GetInstance().GetOPState("g1_s2_pipe1", 1, 2, false));
        // Cell 6 is now the gap, so tapping cell 2 slides the h back down and breaks line one
        // again.
        Play(cells[2]);
        Assert.False(cabinet1.activeSelf);
    }

    [Fact]
    public void Pipes_a_line_of_two_like_tiles_stays_shut_while_one_is_out_of_place()
    {
        // The h in cell 0 moves right into the gap at cell 1. Cell 2 still holds y, so line one
        // has only one of its two h tiles.
        Pipes("h.yyyyyyyyyyyyx.");
        Play(cells[0]);
        Assert.Same(Sp("h"), cells[1].GetComponent<Image>().sprite);
        Assert.False(cabinet1.activeSelf);
    }

    [Fact]
    public void Pipes_a_tile_with_two_free_sides_waits_for_an_arrow()
    {
        // Cell 2 holds h with gaps at cells 1 and 3. Its free sides are right and left, which are
        // arrows 1 and 3, hence the pattern false, true, false, true.
        Pipes("y.h.yyyyyyyyyyyx");
        // Click and not Play is used here: the puzzle now waits for an arrow, and the test checks
        // the arrows before any move.
        Click(cells[2]);
        var arrows = pipe.Arrows.GetChild(0);
        Assert.True(pipe.Arrows.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(i => arrows.GetChild(i).gameObject.activeSelf));
        // Arrow 3 is left, so the h moves from cell 2 into cell 1 and the arrows hide again.
        Play(arrows.GetChild(3));
        Assert.False(pipe.Arrows.gameObject.activeSelf);
        Assert.Same(Sp("h"), cells[1].GetComponent<Image>().sprite);
        Assert.Equal(0, cells[2].GetComponent<Image>().color.a);
    }

    [Fact]
    public void Pipes_a_new_game_shuffles_the_tiles_once_and_keeps_the_layout()
    {
        // With no saved PipeMap, the controller shuffles the tiles and saves the result.
        Pipes();
        var map = SavedPipes();
        var tiles = new[] { "h", "h", "x" }.Concat(Enumerable.Repeat("y", 11)).Select(n => Sp(n).name);
        // Sorting both sides compares them as multisets: the non-empty entries must be exactly two
        // h, one x and eleven y, which makes 14 tiles over 16 cells.
        Assert.Equal(tiles.OrderBy(n => n), map.Where(n => n != "").OrderBy(n => n));
        // Each empty map entry shows as a transparent cell and each filled entry as an opaque one,
        // in the same cell order.
        Assert.Equal(map.Select(n => n == "" ? 0f : 1f), cells.Select(c => c.GetComponent<Image>().color.a));
        var shown = cells.Select(c => c.GetComponent<Image>().sprite.name).ToList();
        // Destroying the puzzle and restarting the store means the second build can get its layout
        // only from the save. A second shuffle would make both checks below fail.
        Object.DestroyImmediate(pipe.gameObject);
        RestartStore();
        Pipes();
        Assert.Equal(map, SavedPipes());
        Assert.Equal(shown, cells.Select(c => c.GetComponent<Image>().sprite.name));
    }

    // ---- Books, level 3, scene 3: the scene manager, the inventory bar and the scene's hotspots.

    Transform hotspots;

    /// <summary>
    /// Finds a hotspot by name under the root of the scene 3 panel.
    /// </summary>
    GameObject Hotspot(int i) => hotspots.Find("btn_" + i).gameObject;

    void Scene3(params string[] items)
    {
        // Level and scene are both set to 3, matching the level 3, scene 3 keys that the book and
        // knob puzzles save under.
        GameManager.cur_level = GameManager.cur_scene = 3;
        Make<gameSceneManager>("gameSceneManager");
        Make<uiManager>("uiManager", null, u => u.content = Child("content", u.transform).transform);
        Make<scenePanel_common>("scene3", null, s =>
        {
            s.root = hotspots = Child("root", s.transform).transform;
            // Hotspots btn_10 to btn_39 start hidden. The book puzzles show and hide them by
            // index.
            for (int i = 10; i < 40; i++) Child("btn_" + i, hotspots).SetActive(false);
        });
        // Items are put into the bar before a puzzle is built, so Choose can find their slots.
        foreach (var item in items) gameSceneManager.instance.getItem(null, item, 1);
    }

    // ---- Bookshelf: six books, each with its sliding part as child 0, then two other children.

    BookClickController shelf;
    ClickBookScript[] books;

    /// <summary>
    /// answer is the order of book presses that solves the shelf, by book index.
    /// </summary>
    void Shelf(params int[] answer)
    {
        Return();
        shelf = Make<BookClickController>("shelf", null, s =>
        {
            s.AnswerClickOrder = answer;
            s.Click = Prize();
            books = Enumerable.Range(0, 6).Select(i => Make<ClickBookScript>("book" + i, s.transform, b =>
            {
                Child("part", b.transform);
                b.ReturnButton = ret;
                b.controller = s;
                // Set writes fields the component does not expose, using the field names exactly
                // as the component declares them.
                Set(b, "SenceIndex", 3);
                Set(b, "LevelIndex", 3);
                // Book i owns three hotspots: 10+3i for the full book, 11+3i for two thirds and
                // 12+3i for one third. Book 0 has 10, 11 and 12; book 2 has 16, 17 and 18.
                Set(b, "FullBookBtnIndex", 10 + 3 * i);
                Set(b, "TwoThridBookBtnIndex", 11 + 3 * i);
                Set(b, "OneThridBookBtnIndex", 12 + 3 * i);
            })).ToArray();
            s.RestartBtn = Child("restart", s.transform);
            OnClick(s.RestartBtn, s.Restart);
            Child("frame", s.transform);
        });
        EngineLoop.RunFor(0.05f);
    }

    /// <summary>
    /// Depth of a book's sliding part; each press in these tests moves it down by 90.
    /// </summary>
    float Pressed(int book) => books[book].transform.GetChild(0).localPosition.y;

    [Fact]
    public void Bookshelf_pressed_in_order_clicks_the_prize_and_moves_the_hotspots()
    {
        Scene3();
        Hotspot(10).SetActive(true);
        Shelf(0, 2, 0);
        Assert.False(shelf.RestartBtn.activeSelf);
        // The first press of book 0 slides it to -90, shows the restart button and swaps hotspot
        // 10 for hotspot 11.
        Play(books[0]);
        Assert.Equal(-90, Pressed(0), 1);
        Assert.True(shelf.RestartBtn.activeSelf);
        Assert.False(Hotspot(10).activeSelf);
        Assert.True(Hotspot(11).activeSelf);
        Play(books[2]);
        // A second press of book 0 takes it to -180 and hotspot 12. The presses 0, 2, 0 match
        // AnswerClickOrder, so the prize fires once.
        Play(books[0]);
        Assert.Equal(-180, Pressed(0), 1);
        Assert.True(Hotspot(12).activeSelf);
        Assert.Equal(1, opened);
        // The whole press sequence is saved as a JSON array under ClickBookOrder for level 3,
        // scene 3.
        Assert.Equal("[0,2,0]", SQLManager.GetInstance().GetOtherInfo("ClickBookOrder", "", 3, 3));
    }

    [Fact]
    public void Bookshelf_presses_come_back_after_a_restart_until_the_restart_button_undoes_them()
    {
        Scene3();
        Shelf(1);
        // Book 0 is a wrong press for an answer of {1}, but it is still saved.
        Play(books[0]);
        // After the shelf is destroyed and the store restarted, the -90 checked below can only
        // come from the saved presses.
        Object.DestroyImmediate(shelf.gameObject);
        RestartStore();
        Shelf(1);
        Assert.Equal(-90, Pressed(0), 1);
        Assert.True(shelf.RestartBtn.activeSelf);
        // Restart puts the book back at 0, restores hotspot 10 over 11 and hides its own button.
        // After that, a single press of book 1 matches the answer.
        Click(shelf.RestartBtn);
        Assert.Equal(0, Pressed(0), 1);
        Assert.True(Hotspot(10).activeSelf);
        Assert.False(Hotspot(11).activeSelf);
        Assert.False(shelf.RestartBtn.activeSelf);
        Play(books[1]);
        Assert.Equal(1, opened);
    }

    // ---- Put books: five places; place i has the hotspots btn_(10+5i) onwards, one per book.

    PutBookScirpt[] places;

    static Sprite[] Covers => Enumerable.Range(1, 5).Select(i => Sp("book" + i)).ToArray();

    void Bookcase(params int[] answer)
    {
        // IsActing is static, so its value would carry over from an earlier test unless it is
        // reset before each build.
        PutBookScirpt.IsActing = false;
        Return();
        Make<PutBookController>("bookcase", null, c =>
        {
            c.GetItemName = "g3_s3_key";
            c.ItemObject = c.transform;
            // Entry i is the book number expected at place i, and 0 means the place stays empty;
            // compare the saved state "[2,1,0,0,0]" after books 2 and 1 are placed.
            c.AnwserStates = answer;
            places = Enumerable.Range(0, 5).Select(i => Make<PutBookScirpt>("place" + i, c.transform, p =>
            {
                p.gameObject.AddComponent<Image>();
                p.ReturnButton = ret;
                // Place i uses hotspots from 10+5i, one for each book. Book n at place i shows
                // btn_(10+5i+n-1), so book 3 at place 1 shows btn_17.
                p.BookBtnStartIndex = 10 + 5 * i;
                // Covers[n-1] is the cover of book n.
                p.BookSprite = Covers;
            })).ToArray();
        });
        EngineLoop.RunFor(0.05f);
    }

    /// <summary>
    /// Picks an item's slot in the bar, as a player does before tapping a place.
    /// </summary>
    void Choose(string item) => Click(uiManager.instance.content.Find(item).gameObject);

    [Fact]
    public void Put_books_in_their_places_give_the_key()
    {
        Scene3("g3_s3_书1", "g3_s3_书2");
        Bookcase(2, 1, 0, 0, 0);
        Choose("g3_s3_书2");
        Play(places[0]);
        // Book 2 at place 0 shows Covers[1] fully opaque, and its item leaves the bar.
        Assert.Same(Covers[1], places[0].GetComponent<Image>().sprite);
        Assert.Equal(1, places[0].GetComponent<Image>().color.a);
        Assert.Null(uiManager.instance.content.Find("g3_s3_书2"));
        Choose("g3_s3_书1");
        Play(places[1]);
        // With book 2 at place 0 and book 1 at place 1, the case matches the answer and the key
        // item is added to the bar.
        Assert.Contains("g3_s3_key", uiManager.instance.itemListName.Cast<string>());
        Assert.Equal("[2,1,0,0,0]", SQLManager.GetInstance().GetOtherInfo("PutBookState", "", 3, 3));
    }

    [Fact]
    public void Put_books_a_filled_place_gives_its_book_back_and_the_key_comes_once()
    {
        Scene3("g3_s3_书1");
        Bookcase(1, 0, 0, 0, 0);
        Choose("g3_s3_书1");
        Play(places[0]);
        // Tapping a filled place takes its book back: the place turns transparent and the item
        // returns to the bar.
        Play(places[0]);
        Assert.Equal(0, places[0].GetComponent<Image>().color.a);
        Assert.Contains("g3_s3_书1", uiManager.instance.itemListName.Cast<string>());
        Choose("g3_s3_书1");
        Play(places[0]);
        // Putting the book back solves the case a second time, yet the key count stays at 1.
        Assert.Equal(1, SQLManager.GetInstance().GetItemCount("g3_s3_key"));
    }

    [Fact]
    public void Put_books_a_placed_book_shows_its_hotspot_in_level_three_until_taken()
    {
        Scene3("g3_s3_书3");
        // An answer of all 5s leaves the case unsolved, so only the placement drives the hotspot.
        Bookcase(5, 5, 5, 5, 5);
        Choose("g3_s3_书3");
        Play(places[1]);
        Assert.True(Hotspot(17).activeSelf);
        Play(places[1]);
        Assert.False(Hotspot(17).activeSelf);
    }

    [Fact]
    public void Fourth_book_objects_show_only_once_it_was_looked_at()
    {
        GameObject[] Room()
        {
            // Each Room call builds a new checker over new hidden objects, so the second room sees
            // the PlayerPrefs value set between the two calls.
            var gos = new[] { new GameObject("note"), new GameObject("mark") };
            foreach (var go in gos) go.SetActive(false);
            Make<checkHasbook4>("check", null, c => c.gos = gos);
            EngineLoop.RunFor(0.05f);
            return gos;
        }
        Assert.False(Room()[0].activeSelf);
        PlayerPrefs.SetInt("lookBoos4", 1);
        Assert.All(Room(), go => Assert.True(go.activeSelf));
    }

    // ---- Knobs: five knobs, knob 0 turns knob 1 with it.

    KnobScript[] knobs;

    void Knobs(params int[] correct)
    {
        KnobScript.IsActing = false;
        Return();
        Make<KnobsController>("knobs", null, k =>
        {
            k.ClickBtn = Prize();
            knobs = correct.Select((c, i) =>
            {
                var go = Child("knob" + i, k.transform);
                Child("mark", go.transform);
                var knob = go.AddComponent<KnobScript>();
                knob.CorrectState = c;
                knob.ReturnButton = ret;
                // Every knob starts with no neighbours; only knob 0 is then linked to knob 1, so a
                // click on knob 0 turns both.
                knob.KnobsNear = new KnobScript[0];
                return knob;
            }).ToArray();
            // Filled after the Select, because knob 1 does not exist until the whole array is
            // built.
            knobs[0].KnobsNear = new[] { knobs[1] };
        });
        EngineLoop.RunFor(0.05f);
    }

    [Fact]
    public void Knobs_turned_to_their_marks_click_the_prize()
    {
        Knobs(1, 1, 0, 0, 0);
        // Knob 0 is clicked with only 0.1 seconds run after it, so its turn is still in progress
        // when knob 2 is clicked.
        Click(knobs[0], 0.1f);
        // Knob 2 is still at 0 degrees afterwards, so that click was dropped during the turn.
        // Knobs 0 and 1 end at position 1 and the rest at 0, matching the marks.
        Play(knobs[2]);
        Assert.Equal(1, opened);
        // One step is 60 degrees, read on eulerAngles.z as 360 - 60 = 300 for position 1.
        Assert.Equal(300, knobs[1].transform.eulerAngles.z, 1);
        Assert.Equal(0, knobs[2].transform.eulerAngles.z, 1);
        // A knob's mark, child 0, shows when the knob stands at its correct position.
        Assert.True(knobs[1].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("[1,1,0,0,0]", SQLManager.GetInstance().GetOtherInfo("KnobsState", "", 3, 3));
    }

    [Fact]
    public void Knobs_come_back_from_the_save_and_wrap_after_the_sixth_position()
    {
        // The state is saved under level 3, scene 3 before the store restart, so the knobs start
        // from it.
        SQLManager.GetInstance().SetOtherInfo("KnobsState", "[5,0,0,0,0]", 3, 3);
        RestartStore();
        Knobs(0, 1, 0, 0, 0);
        // Position 5 reads 360 - 5 * 60 = 60. The mark is hidden because knob 0's correct position
        // is 0.
        Assert.Equal(60, knobs[0].transform.eulerAngles.z, 1);
        Assert.False(knobs[0].transform.GetChild(0).gameObject.activeSelf);
        // One more step wraps position 5 to 0 (0 degrees), which completes the answer and fires
        // the prize.
        Play(knobs[0]);
        Assert.Equal(0, knobs[0].transform.eulerAngles.z, 1);
        Assert.Equal(1, opened);
    }

    // ---- Number tree: leaves 0-3 and 6 hold numbers, 8 and 9 are the player's colours, 10 the result.

    MiniGame1NodeController[] tree;
    MiniGame1Controller submit;
    static Sprite[] Digits => Enumerable.Range(1, 20).Select(i => Sp("n" + i)).ToArray();

    void Tree()
    {
        // Answer is static, so it is reset before each build.
        MiniGame1NodeController.Answer = 0;
        var root = new GameObject("tree");
        // The root stays inactive while parents and controller fields are wired. The components
        // only wake once the whole tree is in place, when it is activated.
        root.SetActive(false);
        tree = Enumerable.Range(0, 11).Select(i =>
        {
            var go = Child("node" + i, root.transform);
            Child("red", go.transform).SetActive(false);
            Child("blue", go.transform).SetActive(false);
            var n = go.AddComponent<MiniGame1NodeController>();
            // Leaves 0 to 3 and 6 hold fixed numbers. Nodes 0 to 7 have fixed colours, so nodes 8
            // and 9 are the only ones the player recolours.
            n.IsFixedNumber = i < 4 || i == 6;
            n.IsFixedColor = i < 8;
            return n;
        }).ToArray();
        // Each tuple is (node, parent1, parent2): 4 combines 0 and 1, 5 combines 2 and 3, 7
        // combines 4 and 5, 8 combines 6 and 7, 9 combines 3 and 7, and 10 combines 8 and 9 into
        // the result.
        foreach (var (i, a, b) in new[] { (4, 0, 1), (5, 2, 3), (7, 4, 5), (8, 6, 7), (9, 3, 7), (10, 8, 9) })
        {
            tree[i].Parent1 = tree[a];
            tree[i].Parent2 = tree[b];
        }
        foreach (var n in tree) n.LastNode = tree[10];
        var leaves = new[] { 0, 1, 2, 3, 6 };
        submit = Make<MiniGame1Controller>("submit", root.transform, c =>
        {
            Child("mark", c.transform).SetActive(false);
            // The "wrong" image, child 1, starts transparent; after a wrong submit the test
            // expects it back at alpha 0.
            Img("wrong", c.transform).color = new Color(1, 1, 1, 0);
            c.SpriteList = Digits;
            c.FixedNumberNode = leaves.Select(i => tree[i]).ToArray();
            // FixedNumberGO[k] shows the number of leaf leaves[k], so index 4 is leaf 6.
            c.FixedNumberGO = leaves.Select(i => Img("number" + i, c.transform).gameObject).ToArray();
            c.AnswerGO = Img("answer", c.transform).gameObject;
            c.Click = Prize();
            c.ReturnBtn = Return();
        });
        root.SetActive(true);
        EngineLoop.RunFor(0.05f);
    }

    [Fact]
    public void Number_tree_coloured_to_the_answer_opens()
    {
        Tree();
        var answer = MiniGame1NodeController.Answer;
        // Digits holds sprites n1 to n20, so number n is shown with Digits[n - 1].
        Assert.Same(Digits[answer - 1], submit.AnswerGO.GetComponent<Image>().sprite);
        Assert.Same(Digits[tree[6].Node.Number - 1], submit.FixedNumberGO[4].GetComponent<Image>().sprite);
        var made = MiniGame1Script.Instance.NodeList;
        // NodeList holds the generated solution. Node 8 or 9 is clicked once only if its colour
        // there is red.
        foreach (var i in new[] { 8, 9 })
            if (made[i].IsRed) Click(tree[i]);
        Click(tree[0]);
        Assert.Equal(answer, tree[10].Node.Number);
        Click(submit);
        Assert.Equal(1, opened);
    }

    [Fact]
    public void Number_tree_a_wrong_result_flashes_the_mark_and_unlocks()
    {
        Tree();
        Click(tree[8]);
        // If the click on node 8 happened to give the right result, a click on node 9 spoils it
        // again.
        if (MiniGame1NodeController.Correct) Click(tree[9]);
        Click(submit);
        // A wrong submit shows the mark and blocks the return button. After 1.2 seconds the mark
        // hides, the wrong image is transparent again and the button is unblocked, with no prize.
        Assert.True(submit.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(submit.ReturnBtn.GetComponent<Image>().raycastTarget);
        EngineLoop.RunFor(1.2f);
        Assert.False(submit.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0, submit.transform.GetChild(1).GetComponent<Image>().color.a, 2);
        Assert.True(submit.ReturnBtn.GetComponent<Image>().raycastTarget);
        Assert.Equal(0, opened);
    }

    [Fact]
    public void Number_tree_numbers_colours_and_answer_are_saved()
    {
        Tree();
        var answer = MiniGame1NodeController.Answer;
        RestartStore();
        var sql = SQLManager.GetInstance();
        // All three values are kept under level 0, scene 0. A red node is saved as "0", any other
        // colour as "1".
        Assert.Equal(answer.ToString(), sql.GetOtherInfo("MiniGame1Answer", "", 0, 0));
        Assert.Equal(tree[6].Node.Number.ToString(), sql.GetOtherInfo("MiniGame1Number6", "", 0, 0));
        Assert.Equal(tree[5].Node.IsRed ? "0" : "1", sql.GetOtherInfo("MiniGame1Color5", "", 0, 0));
    }

    // ---- Tap order: three tiles.

    MiniGame2NodeController[] taps;
    MiniGame2Controller tapGame;

    void Taps(params int[] order)
    {
        Return();
        tapGame = Make<MiniGame2Controller>("taps", null, c =>
        {
            // Tile indexes in the order that solves the game.
            c.CorrectClickOrder = order;
            c.Click = Prize();
            taps = Enumerable.Range(0, 3).Select(i =>
                Make<MiniGame2NodeController>("tile" + i, c.transform, t => { t.Index = i; t.controller = c; t.ReturnBtn = ret; })).ToArray();
        });
    }

    [Fact]
    public void Tap_order_tapped_right_clicks_the_prize_and_taps_during_a_spin_are_lost()
    {
        Taps(2, 0);
        // The tap on tile 0 comes during tile 2's spin and counts for nothing. Only a later tap,
        // made through Play, completes the order 2, 0.
        Click(taps[2], 0.1f);
        Click(taps[0], 1.2f);
        Assert.Equal(0, opened);
        Play(taps[0]);
        Assert.Equal(1, opened);
    }

    [Fact]
    public void Tap_order_a_wrong_tap_spoils_it_until_the_panel_opens_again()
    {
        Taps(2, 0);
        // Starting with tile 0 is wrong, and the 2, 0 that follows does not count either.
        foreach (var i in new[] { 0, 2, 0 }) Play(taps[i]);
        Assert.Equal(0, opened);
        // Switching the panel off and on clears the spoiled run, after which 2, 0 succeeds.
        tapGame.gameObject.SetActive(false);
        tapGame.gameObject.SetActive(true);
        Play(taps[2]);
        Play(taps[0]);
        Assert.Equal(1, opened);
    }

    // ---- Wheel lock over the symbols A, B, C.

    static Sprite[] Symbols => new[] { Sp("A"), Sp("B"), Sp("C") };
    PasswordLockController wheels;
    Image[] wheelImages;
    /// <summary>
    /// Read by the next Wheels call; one test sets it to 0 before its second build.
    /// </summary>
    int allowCorrects = 1;

    void Wheels(PasswordLockController.ChangeType type, params Sprite[] answer)
    {
        wheels = Make<PasswordLockController>("lock", null, w =>
        {
            var backs = Child("backgrounds", w.transform).transform;
            var clicks = Child("clicks", w.transform).transform;
            wheelImages = answer.Select((_, i) =>
            {
                var back = Img("back" + i, backs);
                // Backgrounds sit at y 100 and clickable wheels at y 0. A moving wheel must end
                // back at y 0.
                back.transform.localPosition = new Vector3(i * 100, 100);
                if (type == PasswordLockController.ChangeType.MoveWithNear)
                    for (int j = 0; j < 3; j++) Img("near" + j, back.transform);
                var img = Img("wheel" + i, clicks);
                img.transform.localPosition = new Vector3(i * 100, 0);
                OnClick(img.gameObject, () => w.Click(img.transform));
                return img;
            }).ToArray();
            Set(w, "backgrounds", backs);
            Set(w, "clicks", clicks);
            Set(w, "finishClick", Prize());
            Set(w, "spritesOrder", Symbols);
            Set(w, "spritesWithAnswerOrder", answer);
            Set(w, "changeType", type);
            // Fill wheels use a speed of 0.1, the other types 0.2.
            Set(w, "changeSpeed", type == PasswordLockController.ChangeType.Fill ? 0.1f : 0.2f);
            Set(w, "movingNearMovingDistance", 50f);
            Set(w, "allowMaximumCorrectsOnInitial", allowCorrects);
            w.rtn = Return();
        });
        EngineLoop.RunFor(0.05f);
    }

    [Fact]
    public void Wheel_lock_turned_to_the_answer_opens_and_reopens_reshuffled()
    {
        var answer = new[] { Symbols[2], Symbols[0], Symbols[1] };
        Wheels(PasswordLockController.ChangeType.Move, answer);
        // The test expects no wheel to start on its answer symbol.
        Assert.All(wheelImages.Zip(answer), p => Assert.NotSame(p.Second, p.First.sprite));
        // With three symbols, at most three steps bring a wheel to its answer; the loop stops as
        // soon as the wheel shows it.
        for (int i = 0; i < 3; i++)
            for (int k = 0; k < 3 && wheelImages[i].sprite != answer[i]; k++)
                Play(wheelImages[i]);
        Assert.Equal(1, opened);
        wheels.gameObject.SetActive(false);
        // Switching the lock off and on shuffles it again, so no wheel shows its answer.
        wheels.gameObject.SetActive(true);
        Assert.All(wheelImages.Zip(answer), p => Assert.NotSame(p.Second, p.First.sprite));
    }

    [Fact]
    public void Wheel_lock_fill_wheel_fills_in_the_next_symbol()
    {
        Wheels(PasswordLockController.ChangeType.Fill, Symbols[0]);
        var img = wheelImages[0];
        int k = System.Array.IndexOf(Symbols, img.sprite);
        Click(img, 0.05f);
        // After 0.05 seconds the fill is still in progress.
        Assert.True(img.fillAmount < 1);
        Wait();
        Assert.Equal(1, img.fillAmount, 2);
        // Symbols advance in Symbols order and wrap: from C, at k = 2, the next symbol is (2 + 1)
        // % 3 = 0, which is A.
        Assert.Same(Symbols[(k + 1) % 3], img.sprite);
        Assert.Same(img.sprite, wheels.transform.Find("backgrounds/back0").GetComponent<Image>().sprite);
        // A lock left with no limit on wheels showing the answer starts too.
        allowCorrects = 0;
        // The build runs on a task limited to 3000 ms, so a build that never finishes fails the
        // test instead of stopping the run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Wheels(PasswordLockController.ChangeType.Fill, Symbols[0])).Wait(3000));
        Assert.Contains(wheelImages[0].sprite, Symbols);
    }

    [Fact]
    public void Wheel_lock_near_wheel_shows_the_symbols_on_either_side()
    {
        Wheels(PasswordLockController.ChangeType.MoveWithNear, Symbols[0]);
        var img = wheelImages[0];
        var back = wheels.transform.Find("backgrounds/back0");
        Sprite Near(int i) => back.GetChild(i).GetComponent<Image>().sprite;
        int k = System.Array.IndexOf(Symbols, img.sprite);
        // Near(0) shows the next symbol and Near(1) the one after it. From A they are B and C;
        // after one step the wheel shows B and its neighbours C and A.
        Assert.Same(Symbols[(k + 1) % 3], Near(0));
        Assert.Same(Symbols[(k + 2) % 3], Near(1));
        Play(img);
        Assert.Same(Symbols[(k + 1) % 3], img.sprite);
        Assert.Same(Symbols[(k + 2) % 3], Near(0));
        Assert.Same(Symbols[k], Near(1));
        // After its move the wheel is back at its row position, y 0.
        Assert.Equal(0, img.transform.localPosition.y, 1);
    }
}
