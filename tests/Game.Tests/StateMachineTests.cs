/*
 * Checks the StateMachine base through a subclass that starts it in its constructor and a State
 * that counts calls and returns a settable NextState. ChangeState is expected to act only when
 * given the current state, and only when that state's NextState is set.
 */
using StateMachines;
using Xunit;

public class StateMachineTests
{
    private class Machine : StateMachine
    {
        internal Machine(IState start)
        {
            StartStateMachine(start);
        }
    }

    private class State : IState
    {
        internal IState next;
        internal int entered, exited, updated;

        public IState NextState { get { return next; } }
        public void EnterState(StateMachine stateMachine) { entered++; }
        /// <summary>
        /// Both EnterState overloads count the same, so the test does not tell which one the
        /// machine calls.
        /// </summary>
        public void EnterState(IState lastState, StateMachine stateMachine) { entered++; }
        public void ExitState() { exited++; }
        public void UpdateState(float deltaTime) { updated++; }
    }

    [Fact]
    public void OnlyTheCurrentStateMovesTheMachineAndANullNextStays()
    {
        State first = new State(), second = new State();
        Machine machine = new Machine(first);
        // A state other than the current one is refused, and so is the current one while its next
        // is null; Update still reaches first.
        Assert.False(machine.ChangeState(second));
        Assert.False(machine.ChangeState(first));
        machine.Update(0.1f);
        Assert.Equal(1, first.updated);

        // After the move, first is no longer current, so a second ChangeState(first) is refused
        // and Update reaches only second.
        first.next = second;
        Assert.True(machine.ChangeState(first));
        Assert.Equal(1, first.exited);
        Assert.Equal(1, second.entered);
        Assert.False(machine.ChangeState(first));
        machine.Update(0.1f);
        Assert.Equal(1, first.updated);
        Assert.Equal(1, second.updated);
    }
}
