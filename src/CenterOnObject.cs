/*
 * Snaps a horizontally dragged panel to whole pages when the press is released, and marks the
 * current page with paired active and inactive sprites. OnEnable and OnDisable put the panel back
 * at its Awake position. OnPress asks GetPage for the target page, which also updates currentPage
 * and the sprites, and then springs the panel there.
 */
using UnityEngine;
using System.Collections;

public class CenterOnObject : MonoBehaviour
{
    public Transform dragPanel;
    public GameObject[] inactiveSprites;
    public GameObject[] activeSprites;
	public int pages = 5;
    public float pageSize = 700.0f;

    int currentPage = 0;
    Vector3 initialPosition = Vector2.zero;

    void Awake()
    {
        initialPosition = dragPanel.position;
    }

    void OnEnable()
    {
        dragPanel.position = initialPosition;
        currentPage = 1;
        StartCoroutine(SetSpriteState(currentPage));
    }

    void OnDisable()
    {
        if (dragPanel != null)
        {
            dragPanel.position = initialPosition;
        }
        currentPage = 1;
    }

    void OnPress(bool pressed)
    {
        if (pressed == false)
        {
            if (dragPanel != null)
            {
                Vector3 pos = dragPanel.localPosition;
                pos.x = GetPage() * -pageSize;

                SpringPanel.Begin(dragPanel.gameObject, pos, 20.0f);
            }
        }
    }

    int GetPage()
    {
        for (int i = 0; i < pages; i++)
        {
            // With pageSize 700 and the panel at x -800, the test fails for i 0 and 1 and passes
            // at i 2 (800 < 1050), so sprite 2 lights and the panel springs to x -700. Past all
            // pages it uses sprite pages-1 and x -(pages-2)*700.
            if ( ( -dragPanel.localPosition.x ) < i * pageSize + pageSize * 0.5f - pageSize )
            {
                StartCoroutine(SetSpriteState(i));
                currentPage = i;
                return i - 1;
            }
        }
        currentPage = pages-1;
        StartCoroutine(SetSpriteState(currentPage));
        return pages - 2;
    }

    //sets the sprites ugly yield is to prevent grey background frame on switching images
    IEnumerator SetSpriteState(int spriteIndex)
    {
        for (int i = 0; i < pages; i++)
        {
            if (spriteIndex == i)
            {
                activeSprites[i].SetActiveRecursively(true);
            }
            else
            {
                inactiveSprites[i].SetActiveRecursively(true);
            }
        }

        yield return null;

        for (int i = 0; i < pages; i++)
        {
            if (spriteIndex == i)
            {
                inactiveSprites[i].SetActiveRecursively(false);
            }
            else
            {
                activeSprites[i].SetActiveRecursively(false);
            }
        }
    }
}
