/*
 * Slides the menu panel between positions with a linear interpolation over moveTime seconds.
 * appear brings it up from two screen heights below its original position and hides the game
 * panel. disappear sends it two screen heights above and shows the game panel, while openSettings
 * and closeSettings shift it sideways and back. Each call restarts from the menu's current
 * position, so an interrupted slide continues from where it stopped.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField] private RectTransform menu;
    [SerializeField] private RectTransform game;
    [SerializeField] private RectTransform settings;
    [SerializeField][Min(0.0001f)]private float moveTime = 1f;
    private float currentLerpTime;
    private Vector3 startPos,endPos;
    private Vector3 originalPos = Vector3.zero;
    private bool isLerping;

    private void Awake()
    {
        originalPos = menu.localPosition;
        appear();
    }

    private void Update()
    {
        if (isLerping)
        {lerp(Time.deltaTime);}    
    }

    private void lerp(float deltaTime)
    {
        currentLerpTime += deltaTime;
        // Clamping makes the last frame land exactly on endPos; e.g. moveTime 1 with 1.1 seconds
        // elapsed still gives fraction 1.
        if(currentLerpTime > moveTime)
        {
            currentLerpTime = moveTime;
            isLerping = false;      
        }
        menu.localPosition = Vector3.Lerp(startPos, endPos, currentLerpTime/moveTime);
        if (!isLerping) {currentLerpTime = 0;}
    }

    public void appear()
    {
        menu.localPosition = new Vector3(0,-2*Screen.height,0) + originalPos;
        startPos = menu.localPosition;
        endPos = Vector3.zero + originalPos;
        isLerping = true;
        currentLerpTime = 0;
        game.gameObject.SetActive(false);
    }

    public void disappear()
    {
        startPos = menu.localPosition;
        endPos = new Vector3(0,2*Screen.height,0) + originalPos;
        isLerping = true;
        currentLerpTime = 0;
        game.gameObject.SetActive(true);
    }

    public void openSettings()
    {
        startPos = menu.localPosition;
        endPos = new Vector3(-settings.localPosition.x,0,0) + originalPos;
        isLerping = true;
        currentLerpTime = 0;
    }

    public void closeSettings()
    {
        startPos = menu.localPosition;
        endPos = Vector3.zero + originalPos;
        isLerping = true;
        currentLerpTime = 0;
    }


}
