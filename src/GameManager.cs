/*
 * Holds the round state in a static instance set in Awake; startRound and endRound switch between
 * the game and menu states and then raise the matching event.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public enum GameState
    {
        InMenu = 0,
        InGame = 1
    }
    public GameState gameState = GameState.InMenu;
    public UnityEvent OnRoundStart = new UnityEvent();
    public UnityEvent OnRoundEnd = new UnityEvent();
    private void Awake()
    {
        instance = this;
    }
    public void startRound()
    {
        gameState = GameState.InGame;
        OnRoundStart.Invoke();
    }
    public void endRound()
    {
        gameState = GameState.InMenu;
        OnRoundEnd.Invoke();
    }
}
