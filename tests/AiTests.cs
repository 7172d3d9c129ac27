/*
 * Tests the goal system of a Brain on a bot that carries a Rigidbody and a Character. Goals and
 * sub-goals are added with or without activation, stepped through frames, sent events and removed,
 * while a Probe goal logs each lifecycle call so the tests can check the order. The path and
 * position goals then move the bot frame by frame through Host.Step. Those tests check where the
 * bot ends up, what its Character received, and when the brain runs out of goals.
 */
using System.Collections.Generic;
using GalraTix;
using UnityEngine;
using Xunit;

public class AiTests : SceneTest
{
    /// <summary>
    /// Goal that runs each base hook first and then logs its name in calls, so a test can compare
    /// the exact sequence of enter, update, event and exit calls.
    /// </summary>
    class Probe : Goal
    {
        public List<string> calls = new List<string>();
        /// <summary>
        /// m_type is set directly so one Probe class can act as any goal type; the ATTACK default
        /// is what HasAttackGoal and RemoveGoal(eGoalType.ATTACK) find.
        /// </summary>
        public Probe(eGoalType type = eGoalType.ATTACK) { m_type = type; }
        public override void OnEnter(Brain brain) { base.OnEnter(brain); calls.Add("enter"); }
        public override void Update() { base.Update(); calls.Add("update"); }
        public override void OnExit() { base.OnExit(); calls.Add("exit"); }
        public override void OnEvent(AIGenericEvent ev) { base.OnEvent(ev); calls.Add("event"); }
    }

    readonly Brain brain;
    readonly GameObject bot;

    /// <summary>
    /// xUnit builds a new instance for each test, and the SceneTest base constructor has already
    /// unloaded the scene, so every test starts with a fresh bot and an empty brain.
    /// </summary>
    public AiTests()
    {
        bot = new GameObject("Bot");
        bot.AddComponent<Rigidbody>();
        bot.AddComponent<Character>();
        brain = bot.AddComponent<Brain>();
    }

    [Fact]
    public void J8_BrainManagesGoalsAndHandsOnEvents()
    {
        Probe attack = new Probe(), sub = new Probe(), move = new Probe(eGoalType.MOVE_TO_POSITION);
        brain.AddGoalAndActivate(attack);
        attack.AddSubGoalAndActivate(sub);
        brain.AddGoal(move);
        Assert.True(brain.HasAttackGoal());
        Assert.Same(move, brain.GetGoalByType(eGoalType.MOVE_TO_POSITION));
        // The event passes through the active attack goal to its active sub-goal, so sub logs
        // enter and then event.
        brain.OnEvent(new AIGenericEvent());
        Assert.Equal(new[] { "enter", "event" }, sub.calls);
        // Disabling all goals makes CheckEnabledGoals false, and they are enabled again before the
        // removals below.
        brain.EnableGoals(false);
        Assert.False(brain.CheckEnabledGoals());
        brain.EnableGoals(true);
        // Removing by type takes out attack and also exits its sub-goal, so exit is the last call
        // sub logs.
        brain.RemoveGoal(eGoalType.ATTACK);
        Assert.False(brain.HasAttackGoal());
        Assert.Equal("exit", sub.calls[^1]);
        brain.RemoveGoal(move);
        Assert.False(brain.HasGoals());
        // SetGoal puts a goal back on the empty brain, and ClearGoals empties it again.
        brain.SetGoal(attack);
        Assert.True(brain.HasGoal(attack));
        brain.ClearGoals();
        Assert.False(brain.HasGoals());
    }

    [Fact]
    public void AGoalMarkedForRemovalExitsAndTheNextStillRunsThatFrame()
    {
        Probe first = new Probe(), second = new Probe();
        brain.AddGoalAndActivate(first);
        brain.AddGoalAndActivate(second);
        // first is flagged before the step; in that frame it exits instead of updating, and second
        // still updates, so a removal does not cut the frame's loop short.
        first.MarkToRemove();
        Host.Step(Frame);
        Assert.Equal(new[] { "enter", "exit" }, first.calls);
        Assert.Equal(new[] { "enter", "update" }, second.calls);
    }

    [Fact]
    public void GoalsAddedWithoutActivationEnterFirstAndUpdateTheFrameAfter()
    {
        Probe goal = new Probe(), sub = new Probe();
        brain.AddGoal(goal);
        goal.AddSubGoal(sub);
        // Frame 1 only enters goal. Frame 2 updates goal and enters sub. Frame 3 updates both, so
        // goal has two updates and sub one.
        Host.Step(Frame);
        Assert.Equal(new[] { "enter" }, goal.calls);
        Host.Step(Frame);
        Assert.Equal(new[] { "enter" }, sub.calls);
        Host.Step(Frame);
        Assert.Equal(new[] { "enter", "update", "update" }, goal.calls);
        Assert.Equal(new[] { "enter", "update" }, sub.calls);
    }

    [Fact]
    public void EventsReachOnlyEnabledActiveGoalsAndTheirSubGoals()
    {
        // The six probes cover active, disabled and added-but-not-entered goals at the top level
        // and as sub-goals; only on and sub may log an event.
        Probe on = new Probe(), off = new Probe(), waiting = new Probe(), sub = new Probe(), subOff = new Probe(), subWaiting = new Probe();
        brain.AddGoalAndActivate(on);
        brain.AddGoalAndActivate(off);
        off.Enable(false);
        brain.AddGoal(waiting);
        on.AddSubGoalAndActivate(sub);
        on.AddSubGoalAndActivate(subOff);
        subOff.Enable(false);
        on.AddSubGoal(subWaiting);
        brain.OnEvent(new AIGenericEvent());
        Assert.Contains("event", on.calls);
        Assert.Contains("event", sub.calls);
        foreach (Probe goal in new[] { off, waiting, subOff, subWaiting })
            Assert.DoesNotContain("event", goal.calls);
    }

    [Fact]
    public void RemoveAttackGoalRemovesAllFourAttackTypes()
    {
        // None of these goals is activated, yet RemoveAttackGoal exits each of the four attack
        // types (exit is their only call) and leaves the MOVE_ON_PATH goal in place.
        List<Probe> attacks = new List<Probe>();
        foreach (eGoalType type in new[] { eGoalType.ATTACK, eGoalType.FAST_ATTACK, eGoalType.MELEE_ATTACK, eGoalType.RANGE_ATTACK })
        {
            attacks.Add(new Probe(type));
            brain.AddGoal(attacks[^1]);
        }
        brain.AddGoal(new Probe(eGoalType.MOVE_ON_PATH));
        brain.RemoveAttackGoal();
        Assert.False(brain.HasAttackGoal());
        Assert.True(brain.HasGoal(eGoalType.MOVE_ON_PATH));
        Assert.All(attacks, goal => Assert.Equal(new[] { "exit" }, goal.calls));
    }

    /// <summary>
    /// The MeshRenderer lets the tests see whether a waypoint hides its marker or, with VisibleBox
    /// set, keeps it shown.
    /// </summary>
    AiWaypoint Waypoint(Vector3 position)
    {
        GameObject waypoint = new GameObject("Waypoint");
        waypoint.AddComponent<MeshRenderer>();
        waypoint.transform.position = position;
        return waypoint.AddComponent<AiWaypoint>();
    }

    [Fact]
    public void J9_GuardPatrolsTheWaypointsAndStopsAtTheLast()
    {
        // Three waypoints form an L from (4,0,0) to (4,0,4) to (0,0,4), linked one way through
        // Next; only the middle one jumps and only the last stays visible.
        AiWaypoint[] path = { Waypoint(new Vector3(4f, 0f, 0f)), Waypoint(new Vector3(4f, 0f, 4f)), Waypoint(new Vector3(0f, 0f, 4f)) };
        path[0].Next.Add(path[1]);
        path[1].Next.Add(path[2]);
        path[1].Jump = true;
        path[2].VisibleBox = true;
        brain.SetGoal(new GoalMoveOnPath(path[0].gameObject, 2f, 20f, 0.1f, 1f));
        // At most 1000 frames (20 s of game time), stopping once the path goal has removed itself,
        // so a stuck patrol fails the assertions instead of looping forever.
        for (int frame = 0; frame < 1000 && brain.HasGoals(); frame++)
            Host.Step(Frame);
        Assert.False(brain.HasGoals());
        Assert.True(Vector3.Distance(bot.transform.position, path[2].transform.position) < 0.1f);
        // A single Jump in received means only the middle waypoint triggered one.
        Assert.Equal(new[] { "Jump" }, bot.GetComponent<Character>().received);
        Assert.False(path[0].GetComponent<Renderer>().enabled);
        Assert.True(path[2].GetComponent<Renderer>().enabled);
        path[2].Occupy();
        Assert.False(path[2].GetIsFree());
        path[2].Free();
        Assert.True(path[2].GetIsFree());
    }

    [Fact]
    public void AtAWaypointThePatrolJumpsWaitsAndEndsWithNoNext()
    {
        AiWaypoint last = Waypoint(Vector3.zero);
        last.WaitTimer = 0.5f;
        last.Jump = true;
        brain.SetGoal(new GoalMoveOnPath(last.gameObject, 2f, 20f));
        // Frame 1 enters, frame 2 arrives, frames 3 to 6 wait 0.5 s, frame 7 removes the goal.
        for (int frame = 0; frame < 6; frame++)
            Host.Step(0.125f);
        // After six steps of 0.125 s the 0.5 s wait has run but the goal is still there; the
        // seventh step removes it because the waypoint has no Next.
        Assert.True(brain.HasGoals());
        Assert.Equal(new[] { "Jump" }, bot.GetComponent<Character>().received);
        Host.Step(0.125f);
        Assert.False(brain.HasGoals());
    }

    [Fact]
    public void MoveToPositionCapsTheSpeedAndSlowsInsideTheStoppingDistance()
    {
        Rigidbody body = bot.GetComponent<Rigidbody>();
        // The target is 10 along x; after two steps of 0.1 s the speed has reached its cap of 2.
        brain.SetGoal(new GoalMoveToPosition(new Vector3(10f, 0f, 0f), 2f, 100f, 0.1f, 4f));
        Host.Step(0.1f);
        Host.Step(0.1f);
        Assert.Equal(2f, body.velocity.magnitude, 3);
        bot.transform.position = new Vector3(9f, 0f, 0f);
        Host.Step(0.1f);
        // Moved to 9.2 first, then 0.8 from the target: 2 * 0.8 / 4.
        Assert.Equal(0.4f, body.velocity.magnitude, 3);
        body.velocity = new Vector3(0f, -3f, 0f);
        Host.Step(0.1f);
        // A fall keeps its vertical speed; only the horizontal speed is capped.
        Assert.Equal(-3f, body.velocity.y, 3);
        // Once the bot rests on the target, two further steps leave the brain with no goals.
        bot.transform.position = new Vector3(10f, 0f, 0f);
        body.velocity = Vector3.zero;
        Host.Step(0.1f);
        Host.Step(0.1f);
        Assert.False(brain.HasGoals());
    }
}
