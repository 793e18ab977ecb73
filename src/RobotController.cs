/*
 * Drives a wandering robot sprite in a UI: it loops through waypoints read from the first child of
 * its parent, pauses at each one and sometimes sweeps back and forth in a short cleaning pass. A
 * three-state machine in Update switches between moving, idling and cleaning. StartMove, StartIdel
 * and StartClean set up each phase, and Turning flips and reskins the sprite toward its target.
 * The slideShow sibling follows the robot every frame and is shown only while cleaning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class RobotController : MonoBehaviour {

    GameObject slideShow;
    GameObject heart;

    // 在场景下摆放点，标记好顺序即可
    Queue<Vector2> posQueue;
    public float MovementSpeed;
    public float CleanMovementSpeed;
    public float MaxIdelTime;
    public Sprite UpFaceSprite;
    public Sprite UpShadowSprite;
    public Sprite DownFaceSprite;
    public Sprite DownShadowSprite;
    public Sprite HappyFaceSprite;
    public Sprite HappyShadowSprite;
    State currentState;
    int doCleanCount = 0;
    int currentCleanCount = 0;
    /// <summary>
    /// Ends of the cleaning sweep; StartClean sets one of them to the start position, so the sweep
    /// runs out and back between that point and one target.
    /// </summary>
    Vector2 cleanTargetRight;
    Vector2 cleanTargetLeft;
    bool cleanGoLeft = false;
    /// <summary>
    /// Arrival radius, rerolled to 30–229 at each move, so the robot stops short of a waypoint by a
    /// varying amount.
    /// </summary>
    int stopDistance;
    /// <summary>
    /// Pause at each end of a sweep, 0.2 to 1.2 seconds, rerolled after every leg.
    /// </summary>
    float cleanIdelTime;
    float currentCleanIdelTime;
    /// <summary>
    /// Seconds spent idling at a waypoint; reset to 0 once MaxIdelTime is passed.
    /// </summary>
    float idelTime = 0;

    void Start()
    {
        posQueue = new Queue<Vector2>();
        slideShow = transform.parent.GetChild(2).gameObject;
        slideShow.SetActive(false);
        heart = transform.GetChild(0).gameObject;
        var posParent = transform.parent.GetChild(0);
        for (int i = 0; i < posParent.childCount; i++)
            posQueue.Enqueue(posParent.GetChild(i).localPosition);
        // The first waypoint becomes the start position and goes to the back: with waypoints A, B,
        // C the robot starts at A and the queue becomes B, C, A, so the loop stays closed.
        transform.localPosition = posQueue.Dequeue();
        posQueue.Enqueue(transform.localPosition);
        currentState = State.Move;
        stopDistance = 30 + new System.Random().Next(200);
        heart.SetActive(false);
        
    }

    enum State
    {
        Idel,
        Move,
        Clean,
    }
	// Update is called once per frame
	void Update () {
        // Copying the local position works because the slideShow and the robot are siblings and
        // share the same parent space.
        slideShow.transform.localPosition = transform.localPosition;
        switch (currentState)
        {
            case State.Move:
                // Lerp by MovementSpeed * deltaTime closes a fixed fraction of the remaining gap
                // each frame, so the robot slows as it nears the target. At speed 2 and 60 fps it
                // covers about 3% per frame, which is why arrival uses stopDistance rather than
                // exact equality.
                transform.localPosition = Vector2.Lerp(transform.localPosition, posQueue.Peek(), MovementSpeed * Time.deltaTime);
                if (Vector2.Distance(transform.localPosition, posQueue.Peek()) < stopDistance)
                {
                    // Moving the reached waypoint to the back keeps the cycle going forever.
                    posQueue.Enqueue(posQueue.Dequeue());
                    StartIdel();
                    currentState = State.Idel;
                }
                break;
            case State.Idel:
                idelTime += Time.deltaTime;
                if (idelTime > MaxIdelTime)
                {
                    idelTime = 0;
                    var chance = UnityEngine.Random.value;
                    // About a 60% chance to move on and a 40% chance to clean.
                    if(chance < 0.6)
                        StartMove();
                    else
                        StartClean();
                }
                break;
            case State.Clean:
                Cleaning();
                break;
            default:
                break;
        }
	}

    void StartIdel()
    {
        transform.GetChild(2).GetComponent<Image>().sprite = DownFaceSprite;
        transform.GetChild(1).GetComponent<Image>().sprite = DownShadowSprite;
    }

    /// <summary>
    /// Does nothing if a cleaning pass is already running. Sweep targets lie 30–100 units to the
    /// left and right at the same y. The side not chosen first is replaced by the current position.
    /// </summary>
    public void StartClean()
    {
        if (currentState == State.Clean)
            return;
        slideShow.SetActive(true);
        cleanIdelTime = 0.2f + UnityEngine.Random.value;
        currentCleanCount = 0;
        // Two or three legs; each leg is counted when the pause at its end is over.
        doCleanCount = 2 + new System.Random().Next(2);
        cleanTargetRight = new Vector2(transform.localPosition.x + 30 + UnityEngine.Random.value * 70, transform.localPosition.y);
        cleanTargetLeft = new Vector2(transform.localPosition.x - 30 - UnityEngine.Random.value * 70, transform.localPosition.y);
        cleanGoLeft = UnityEngine.Random.value < 0.5f;
        Turning(transform.localPosition, cleanGoLeft ? cleanTargetLeft : cleanTargetRight,true);
        if (cleanGoLeft)
            cleanTargetRight = transform.localPosition;
        else
            cleanTargetLeft = transform.localPosition;
        currentState = State.Clean;
    }

    /// <summary>
    /// Steps x at CleanMovementSpeed units per second. On the frame it overshoots, it snaps exactly
    /// onto the target, and the equality test starts the pause on the next frame. When the pause
    /// ends, the direction flips and the leg is counted.
    /// </summary>
    void Cleaning()
    {
        if (cleanGoLeft)
        {
            if (transform.localPosition.x != cleanTargetLeft.x)
                transform.localPosition = new Vector2(transform.localPosition.x - Time.deltaTime * CleanMovementSpeed, transform.localPosition.y);
            if (transform.localPosition.x < cleanTargetLeft.x)
            {
                transform.localPosition = cleanTargetLeft;
                StartIdel();
            }
            else if (transform.localPosition.x == cleanTargetLeft.x)
            {
                currentCleanIdelTime += Time.deltaTime;
                if (currentCleanIdelTime > cleanIdelTime)
                {
                    currentCleanCount++;
                    cleanGoLeft = false;
                    cleanIdelTime = 0.2f + UnityEngine.Random.value;
                    currentCleanIdelTime = 0;
                    Turning(transform.localPosition, cleanTargetRight, true);
                }
            }
        }
        else
        {
            if (transform.localPosition.x != cleanTargetRight.x)
                transform.localPosition = new Vector2(transform.localPosition.x + Time.deltaTime * CleanMovementSpeed, transform.localPosition.y);
            if (transform.localPosition.x > cleanTargetRight.x)
            {
                transform.localPosition = cleanTargetRight;
                StartIdel();
            }
            else if (transform.localPosition.x == cleanTargetRight.x)
            {
                currentCleanIdelTime += Time.deltaTime;
                if (currentCleanIdelTime > cleanIdelTime)
                {
                    currentCleanCount++;
                    cleanGoLeft = true;
                    cleanIdelTime = 0.2f + UnityEngine.Random.value;
                    currentCleanIdelTime = 0;
                    Turning(transform.localPosition, cleanTargetLeft, true);
                }
            }
        }

        // Once the last leg's pause is over, the waypoint loop resumes from wherever the sweep
        // ended.
        if(currentCleanCount >= doCleanCount)
        {
            StartMove();
        }
    }

    void StartMove()
    {
        slideShow.SetActive(false);
        // A 20% chance of the happy face when leaving; a new arrival radius is rolled too.
        Turning(transform.localPosition, posQueue.Peek(), UnityEngine.Random.value < 0.2 ? true : false);
        stopDistance = 30 + new System.Random().Next(200);
        currentState = State.Move;
    }

    /// <summary>
    /// Mirrors the sprite when the target is to the left. The up sprites are used only when the
    /// target is more than 100 units higher; otherwise the down or happy sprites.
    /// </summary>
    void Turning(Vector2 currentPos,Vector2 targetPos,bool isHappy = false)
    {
        if (currentPos.x > targetPos.x)
            transform.localScale = new Vector3(-1, 1, 1);
        else
            transform.localScale = new Vector3(1, 1, 1);
        
        // Example: current y 0 and target y 150 give 0 >= 50, which is false, so the up sprites
        // are used.
        if(currentPos.y >= targetPos.y - 100)
        {
            if(!isHappy)
            {
                transform.GetChild(2).GetComponent<Image>().sprite = DownFaceSprite;
                transform.GetChild(1).GetComponent<Image>().sprite = DownShadowSprite;
            }
            else
            {
                transform.GetChild(2).GetComponent<Image>().sprite = HappyFaceSprite;
                transform.GetChild(1).GetComponent<Image>().sprite = HappyShadowSprite;
            }
        }
        else
        {
            transform.GetChild(2).GetComponent<Image>().sprite = UpFaceSprite;
            transform.GetChild(1).GetComponent<Image>().sprite = UpShadowSprite;
        }
    }
}
