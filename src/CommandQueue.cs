/*
 * Runs commands one at a time, each of which reports completion later with a success flag. After
 * commands are added, Start picks the first one whose condition holds, subscribes to its
 * completion event and invokes its action with the command itself. The action can then call
 * CommandCompleted when done. Success disposes that command and moves on; failure disposes the
 * rest and raises OnCommandQueueCompleted(false). When no runnable command remains,
 * OnCommandQueueCompleted(true) is raised.
 */
using System;
using System.Collections.Generic;

public class CommandQueue : IDisposable
{
  public event Action<bool> OnCommandQueueCompleted;

  /// <summary>
  /// Base for queued items: a condition that decides whether the item runs, and an action that
  /// receives the command so it can report completion. Subclasses must call Init to set both.
  /// </summary>
  public abstract class Command : IDisposable
  {
    private Func<bool> m_CommandCondition;
    private Action<Command> m_CommandAction;

    internal event Action<Command, bool> OnCommandCompleted;

    protected Command()
    {
    }

    public Func<bool> CommandCondition
    {
      get { return m_CommandCondition; }
    }

    public Action<Command> CommandAction
    {
      get { return m_CommandAction; }
    }

    protected void Init(Func<bool> commandCondition, Action<Command> tokenAction)
    {
      m_CommandCondition = commandCondition;
      m_CommandAction = tokenAction;
    }

    public virtual void Dispose()
    {
      m_CommandCondition = null;
      m_CommandAction = null;
    }

    [Obsolete("You should call 'CommandCompleted' instead.")]
    public void ActionCompleted(bool success)
    {
      CommandCompleted(success);
    }

    /// <summary>
    /// Raises the internal event, which the queue subscribes to when it starts this command; with
    /// no subscriber the call does nothing.
    /// </summary>
    public void CommandCompleted(bool success)
    {
      if (OnCommandCompleted != null)
      {
        OnCommandCompleted(this, success);
      }
    }
  }

  public class SimpleCommand : Command
  {
    public SimpleCommand(Func<bool> consumptionCondition, Action<Command> tokenAction)
    {
      Init(consumptionCondition, tokenAction);
    }
  }

  private List<Command> m_CommandList;
  private Command m_CurrentCommand;

  public CommandQueue()
  {
    m_CommandList = new List<Command>();
  }

  public void Dispose()
  {
    if (m_CommandList != null)
    {
      ClearCommand();
      m_CommandList = null;
    }

    if (m_CurrentCommand != null)
    {
      m_CurrentCommand.Dispose();
      m_CurrentCommand = null;
    }
  }

  private void Command_OnCommandCompleted(Command command, bool success)
  {
    // Completions from anything other than the running command are ignored with a warning. Because
    // m_CurrentCommand is cleared below, a command reporting twice gets this warning the second
    // time.
    if (m_CurrentCommand != command)
    {
      UnityEngine.Debug.LogWarning("The command that was just completed was not the m_CurrentCommand");
      return;
    }

    m_CurrentCommand.Dispose();
    m_CurrentCommand = null;

    // On failure, every remaining queued command is disposed and the queue reports failure without
    // trying the rest.
    if (!success)
    {
      ClearCommand();
      DispatchQueueCompleted(false);
    }
    else
    {
      ExecuteNextCommand();
    }
  }

  private void ExecuteNextCommand()
  {
    int queueCount = m_CommandList.Count;

    if (queueCount == 0)
    {
      DispatchQueueCompleted(true);
    }
    else
    {
      // Commands are scanned in insertion order. Each command before the first runnable one is
      // disposed and dropped rather than kept. With [A false, B true, C false], A is discarded, B
      // runs, and C stays queued untouched.
      List<Command> listToRemove = new List<Command>();
      bool commandFound = false;
      for (int i = 0; i < queueCount; ++i)
      {
        Command currentCommand = m_CommandList[i];
        if (currentCommand.CommandCondition.Invoke())
        {
          commandFound = true;
          // Removing during the loop works only because the loop breaks right after.
          m_CommandList.Remove(currentCommand);
          m_CurrentCommand = currentCommand;
          m_CurrentCommand.OnCommandCompleted += Command_OnCommandCompleted;

          m_CurrentCommand.CommandAction.Invoke(m_CurrentCommand);

          break; // We have found a command, so we can stop there!
        }
        else
        {
          currentCommand.Dispose();
          listToRemove.Add(currentCommand);
        }
      }

      for (int i = 0; i < listToRemove.Count; ++i)
      {
        m_CommandList.Remove(listToRemove[i]);
      }

      listToRemove.Clear();

      // Every remaining condition was false, so all were dropped and the queue ends successfully.
      if (!commandFound)
      {
        DispatchQueueCompleted(true);
      }
    }
  }

  private void DispatchQueueCompleted(bool success)
  {
    if (OnCommandQueueCompleted != null)
    {
      OnCommandQueueCompleted(success);
    }
  }

  public void AddCommand(Action<Command> commandAction)
  {
    // Unconditional command whose condition always returns true.
    SimpleCommand command = new SimpleCommand(() => true, commandAction);
    AddCommand(command);
  }


  public void AddCommand(Func<bool> commandCondition, Action<Command> commandAction)
  {
    SimpleCommand command = new SimpleCommand(commandCondition, commandAction);
    AddCommand(command);
  }

  public void AddCommand(Command command)
  {
    m_CommandList.Add(command);
  }

  public void Start()
  {
    ExecuteNextCommand();
  }

  /// <summary>
  /// Lets outside code finish the running command without a reference to it. Throws when nothing is
  /// running.
  /// </summary>
  public void CommandCompleted(bool success)
  {
    if (m_CurrentCommand == null)
    {
      throw new InvalidOperationException("No command are currently being executed.");
    }

    Command_OnCommandCompleted(m_CurrentCommand, success);
  }

  /// <summary>
  /// Unsubscribes and disposes the queued commands but not the running one.
  /// </summary>
  public void ClearCommand()
  {
    foreach (Command t in m_CommandList)
    {
      t.OnCommandCompleted -= Command_OnCommandCompleted;
      t.Dispose();
    }

    m_CommandList.Clear();
  }
}
