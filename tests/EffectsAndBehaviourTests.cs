/*
 * Builds single components on fresh objects and checks what they produce. The cases are the vertex
 * stream of a Text under a spacing or gradient effect, text and clicks over engine time, a robot
 * walking between waypoints, a follower copying its target, page-turn times, start-up side effects
 * and the looping music source. Label supplies the Text that the effects act on. The timed tests
 * advance the clock through EngineLoop and then assert on the state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Text effects and small behaviours.</summary>
public class EffectsAndBehaviourTests : TestBase
{
    static Text Label(string text) => Make<Text>("label", null, t => t.text = text);

    [Fact]
    public void Spaced_text_moves_each_character_along_its_own_line()
    {
        var label = Label("ab\ncd");
        label.gameObject.AddComponent<TextSpacing>()._textSpacing = 10;

        // Six stream vertices a character, its first one the top left corner.
        var lefts = label.BuildMesh().Where((v, i) => i % 6 == 0).Select(v => v.position.x).ToArray();

        // "ab\ncd" gives five quads. a, b and the line break sit at 0, 24 and 48, then c and d
        // start again at 0 and 24, so the spacing restarts on each line instead of carrying over.
        Assert.Equal(new float[] { 0, 24, 48, 0, 24 }, lefts);
    }

    [Fact]
    public void Gradient_text_has_its_top_colour_above_and_its_bottom_colour_below()
    {
        var label = Label("ab");
        var gradient = label.gameObject.AddComponent<TextVerticalGradientTwoColor>();
        var mesh = label.BuildMesh();

        // Two characters give twelve vertices, six to a character.
        Assert.Equal(12, mesh.Count);
        // Vertices above y = 0 take colorTop and the rest take colorBottom. With the effect
        // disabled, every vertex is white.
        Assert.All(mesh, v => Assert.Equal(v.position.y > 0 ? gradient.colorTop : gradient.colorBottom, (Color)v.color));
        gradient.enabled = false;
        Assert.All(label.BuildMesh(), v => Assert.Equal(Color.white, (Color)v.color));
    }

    [Fact]
    public void Loading_dots_type_out_over_a_second_and_start_again()
    {
        var label = Label("");
        label.gameObject.AddComponent<loadingText>();
        EngineLoop.RunFor(0.5f);
        Assert.InRange(label.text.Length, 1, 4);
        int longest = 0;
        // RunUntil succeeds when the text gets shorter than the longest seen so far, that is when
        // the dots start over, and this must happen within one second. The longest text before
        // that must have four or five characters.
        Assert.True(EngineLoop.RunUntil(() =>
        {
            bool again = label.text.Length < longest;
            longest = System.Math.Max(longest, label.text.Length);
            return again;
        }, 1));
        Assert.InRange(longest, 4, 5);
    }

    [Fact]
    public void Auto_click_shows_its_button_at_once_and_clicks_it_after_the_delay()
    {
        int clicks = 0;
        var button = new GameObject("ok");
        button.AddComponent<Button>().onClick.AddListener(() => clicks++);
        button.SetActive(false);

        Make<AutoClick>("auto", null, a =>
        {
            Set(a, "clickDelay", 500);
            Set(a, "clickButton", button);
            // With fireOnEnable the component acts as soon as it is made. The button shows at
            // once, there is no click after 0.1 s, and one click comes within two seconds.
            Set(a, "fireOnEnable", true);
        });
        Assert.True(button.activeSelf);
        EngineLoop.RunFor(0.1f);
        Assert.Equal(0, clicks);
        Assert.True(EngineLoop.RunUntil(() => clicks == 1, 2));
    }

    [Fact]
    public void Robot_walks_to_the_next_waypoint_with_its_sweeper_and_stops_facing_down()
    {
        var area = new GameObject("area");
        // While the area is inactive, none of its children wake, so the robot, the points and the
        // sweeper added later all exist before any of them start.
        area.SetActive(false);
        var points = Child("points", area.transform).transform;
        Child("p0", points).transform.localPosition = new Vector3(0, 0);
        Child("p1", points).transform.localPosition = new Vector3(1000, 0);
        var down = Resources.Load<Sprite>("robot/down");
        var robot = Make<RobotController>("robot", area.transform, r =>
        {
            Child("heart", r.transform);
            Child("shadow", r.transform).AddComponent<Image>();
            Child("face", r.transform).AddComponent<Image>();
            r.MovementSpeed = 3;
            r.MaxIdelTime = 100;
            r.DownFaceSprite = down;
        });
        var sweeper = Child("sweeper", area.transform);
        area.SetActive(true);
        var face = robot.transform.Find("face").GetComponent<Image>();

        EngineLoop.Frame();
        // After the first frame, the sweeper and the robot's heart are hidden.
        Assert.False(sweeper.activeSelf);
        Assert.False(robot.transform.Find("heart").gameObject.activeSelf);

        // The down-facing sprite marks the stop. The robot must stop short of p1 at x 1000, by
        // more than 0.01 and at most 230, stay still for the next 0.1 s and have the sweeper at
        // its position.
        Assert.True(EngineLoop.RunUntil(() => face.sprite == down, 3));
        float stop = robot.transform.localPosition.x;
        Assert.InRange(1000 - stop, 0.01f, 230);
        EngineLoop.RunFor(0.1f);
        Assert.Equal(stop, robot.transform.localPosition.x);
        Assert.Equal(robot.transform.localPosition, sweeper.transform.localPosition);
    }

    [Fact]
    public void Follower_keeps_to_its_target_and_undoes_its_stretch_up_to_a_hundredfold()
    {
        var target = new GameObject("target").transform;
        target.position = new Vector3(3, 4, 0);
        target.rotation = Quaternion.Euler(0, 0, 90);
        var stretched = new GameObject("stretched").transform;
        // A 0.25 x scale is undone by a scale of 4 on the follower (1 / 0.25). At 0.001 the
        // inverse would be 1000, but the follower stops at 100.
        stretched.localScale = new Vector3(0.25f, 1, 1);
        var follower = Make<PosTarget>("follower", null, p => { p.target = target; p.scaleTarget = stretched; });

        EngineLoop.Frame();
        Assert.Equal(target.position, follower.transform.position);
        Assert.Equal(90f, follower.transform.eulerAngles.z, 2);
        Assert.Equal(4f, follower.transform.localScale.x, 3);

        stretched.localScale = new Vector3(0.001f, 1, 1);
        EngineLoop.Frame();
        Assert.Equal(100f, follower.transform.localScale.x);
    }

    [Fact]
    public void Book_turns_back_from_its_first_pages_at_once_and_otherwise_in_half_a_second()
    {
        var book = Make<PdBookPage>("book", null, b => { b.gameObject.AddComponent<BookPro>(); b.gameObject.AddComponent<AutoFlip>(); });
        var pro = book.GetComponent<BookPro>();
        var flip = book.GetComponent<AutoFlip>();

        // Turning back from paper 2 is instant and from paper 3 takes half a second. Turning
        // forward from paper 0 is instant again.
        pro.currentPaper = 2;
        book.BookClickL();
        Assert.Equal(0f, flip.PageFlipTime);
        pro.currentPaper = 3;
        book.BookClickL();
        Assert.Equal(0.5f, flip.PageFlipTime);
        pro.currentPaper = 0;
        book.BookClickR();
        Assert.Equal(0f, flip.PageFlipTime);
    }

    [Fact]
    public void Starting_objects_destroy_their_other_object_and_sort_their_renderer()
    {
        var other = new GameObject("other");
        Make<destoryOtherOBJ>("cleaner", null, d => d.obj = other);
        var sorted = Make<RenderSort>("sorted", null, s =>
        {
            s.gameObject.AddComponent<Renderer>();
            s.sortName = "UI";
            s.sortId = 7;
        });
        EngineLoop.Frame();
        // A destroyed Unity object compares equal to null, so this checks that other was
        // destroyed. The renderer's sorting layer and order are then compared as a pair.
        Assert.True(other == null);
        Assert.Equal(("UI", 7), (sorted.GetComponent<Renderer>().sortingLayerName, sorted.GetComponent<Renderer>().sortingOrder));
    }

    [Fact]
    public void Background_music_changes_each_time_its_object_is_shown()
    {
        var bgm = Make<ChangeBackgroundMusic>("bgm", null, b => b.musicName = "home");
        // The looping AudioSource on the audio manager is the music player, and Single fails the
        // test unless there is exactly one.
        var music = audioManager.GetInstance().GetComponents<AudioSource>().Single(a => a.loop);
        Assert.Same(Resources.Load<AudioClip>("music/home"), music.clip);

        // Hiding the object, changing musicName and showing it again swaps the clip and keeps it
        // playing.
        bgm.gameObject.SetActive(false);
        bgm.musicName = "rain";
        bgm.gameObject.SetActive(true);
        Assert.Same(Resources.Load<AudioClip>("music/rain"), music.clip);
        Assert.True(music.isPlaying);
    }
}
