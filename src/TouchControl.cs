using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the player: a swipe moves the player container one tile along the swipe's main
/// direction, records the move for undo and tells the step counter the moves done.
/// </summary>
public class TouchControl : MonoBehaviour
{
    // Shorter drags are taps, not swipes.
    public float minSwipeDistance = 50f;
    public float moveDuration = 0.25f;

    private Vector3 swipeStart;
    private bool moving;
    private int movesDone;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            swipeStart = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0) && !moving)
        {
            Vector2 swipe = Input.mousePosition - swipeStart;
            if (swipe.magnitude < minSwipeDistance)
            {
                return;
            }

            // Screen right is world +x, screen up is world +z.
            Vector3 step = Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y) ? new Vector3(Mathf.Sign(swipe.x), 0, 0) : new Vector3(0, 0, Mathf.Sign(swipe.y));
            Transform container = transform.parent;

            UndoManager.Get().RecordMove(container.position);
            StartCoroutine(AnimateMove(container, container.position, container.position + step, moveDuration));
            UpdateMoves(movesDone + 1);
        }
    }

    public int getMovesDone()
    {
        return movesDone;
    }

    // Puts the container back where it stood before the last move and takes that move off the count.
    public void UndoMove(Vector3 position)
    {
        StopAllCoroutines();
        moving = false;
        transform.parent.position = position;
        UpdateMoves(movesDone - 1);
    }

    void UpdateMoves(int moves)
    {
        movesDone = moves;
        if (StepCounter.instance != null)
        {
            StepCounter.instance.UpdateText(movesDone);
        }
    }

    IEnumerator AnimateMove(Transform trans, Vector3 fromPos, Vector3 toPos, float duration)
    {
        moving = true;

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);
            trans.position = Vector3.Lerp(fromPos, toPos, easeT);
            yield return null;
        }

        trans.position = toPos;
        moving = false;
    }
}
