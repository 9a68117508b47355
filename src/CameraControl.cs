using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the main camera: eases the background in from the previous scene's colour and moves
/// the camera out of the scene before another one loads.
/// </summary>
public class CameraControl : MonoBehaviour
{
    // The background colour that the next scene's camera starts from.
    public static Color colorOrigin;

    void Start()
    {
        Camera cam = GetComponent<Camera>();
        StartCoroutine(AnimateColor(cam, colorOrigin, cam.backgroundColor, 1f));
    }

    // Before a level loads: up and out of the scene, within the 1.1 s the callers wait.
    public void StartMoveOutAnimation()
    {
        StartCoroutine(AnimateMove(transform.position, transform.position + new Vector3(0, 20, 0), 1f));
    }

    // Before a restart or another screen: back and out of the scene.
    public void StartRestartAnimation()
    {
        StartCoroutine(AnimateMove(transform.position, transform.position + new Vector3(0, 0, -20), 1f));
    }

    // After a finished level: back, away from the player, while it plays its outro.
    public void FadeBack()
    {
        Vector3 away = transform.position - GameObject.FindGameObjectWithTag("Player").transform.position;
        StartCoroutine(AnimateMove(transform.position, transform.position + away.normalized * 5f, 2f));
    }

    IEnumerator AnimateColor(Camera cam, Color fromColor, Color toColor, float duration)
    {
        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);
            cam.backgroundColor = Color.Lerp(fromColor, toColor, easeT);
            yield return null;
        }

        cam.backgroundColor = toColor;
    }

    IEnumerator AnimateMove(Vector3 fromPos, Vector3 toPos, float duration)
    {
        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);
            transform.position = Vector3.Lerp(fromPos, toPos, easeT);
            yield return null;
        }

        transform.position = toPos;
    }
}
