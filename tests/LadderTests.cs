/*
 * Tests ladder climbing. A player with LadderPlayer and Character latches on when the ladder's
 * trigger fires, moves with the joystick, and lets go when it leaves that ladder or jumps. The
 * ladder runs from the origin to 10 up. EnterAndClimb starts the controls, fires the trigger,
 * holds the stick at 0.3 across and 0.8 forward, and steps frames. Character's received list
 * records the latch and release messages.
 */
using UnityEngine;
using Xunit;

public class LadderTests : SceneTest
{
    readonly GameObject camera, player, ladder;
    readonly Character character;

    public LadderTests()
    {
        camera = Scene.MainCamera(Vector3.zero);
        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<LadderPlayer>();
        character = player.AddComponent<Character>();
        ladder = new GameObject("Ladder") { tag = "Ladder" };
        ladder.AddComponent<Collider>();
        Ladder rungs = ladder.AddComponent<Ladder>();
        rungs.ladderBottom = new GameObject("Bottom");
        rungs.ladderTop = new GameObject("Top");
        rungs.ladderTop.transform.position = new Vector3(0f, 10f, 0f);
    }

    void EnterAndClimb(int frames)
    {
        StartControls();
        // SendMessage calls the ladder's OnTriggerEnter handlers directly, in place of a physics
        // contact.
        ladder.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        EasyTouch.TouchDown(1, new Vector2(150f, 150f));
        EasyTouch.TouchMove(1, new Vector2(180f, 230f));
        for (int i = 0; i < frames; i++)
            Host.Step(Frame);
    }

    [Fact]
    public void J7_PlayerLatchesClimbsAndLetsGoOnLeavingTheLadder()
    {
        EnterAndClimb(10);
        // 10 frames of 0.02 s at climbSpeed 6: 0.96 up for the stick's 0.8, 0.36 sideways for its 0.3.
        Assert.Equal(0.96f, player.transform.position.y, 3);
        Assert.Equal(0.36f, player.transform.position.x, 3);
        player.SendMessage("OnTriggerExit", ladder.GetComponent<Collider>());
        Host.Step(Frame);
        // Once released, the player keeps the height 0.96 through the next frame.
        Assert.Equal(0.96f, player.transform.position.y, 3);
        // The release message carries the last stick movement as x, y, z.
        Assert.Equal(new[] { "OnLadder", "OffLadder (0.30, 0.80, 0.00)" }, character.received);
    }

    [Fact]
    public void ClimbingFlipsWhenTheCameraLooksBelowTheThreshold()
    {
        // With the camera pitched down 60 degrees, the same stick moves the player down the
        // ladder.
        camera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
        EnterAndClimb(10);
        Assert.Equal(-0.96f, player.transform.position.y, 3);
    }

    [Fact]
    public void LeavingAnotherLadderKeepsTheLatch()
    {
        EnterAndClimb(1);
        GameObject other = new GameObject("Other") { tag = "Ladder" };
        player.SendMessage("OnTriggerExit", other.AddComponent<Collider>());
        Host.Step(Frame);
        // 0.192 is two frames of 0.02 * 6 * 0.8 = 0.096, so leaving a different ladder keeps the
        // player latched and climbing.
        Assert.Equal(0.192f, player.transform.position.y, 3);
        Assert.Equal(new[] { "OnLadder" }, character.received);
    }

    [Fact]
    public void JumpLetsGoAndSendsTheLastMovement()
    {
        EnterAndClimb(1);
        Scene.Tap("JumpButton");
        Host.Step(Frame);
        float height = player.transform.position.y;
        Host.Step(Frame);
        // The height is read after the jump frame and must not change on the next frame.
        Assert.Equal(height, player.transform.position.y);
        Assert.Equal(new[] { "OnLadder", "OffLadder (0.30, 0.80, 0.00)" }, character.received);
    }
}
