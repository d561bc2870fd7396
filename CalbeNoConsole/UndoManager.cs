/*
 * Implements undo and redo from inverse operations: each change records a callback with two
 * arguments that reverses it. Running that callback is expected to record its own inverse. The
 * isUndoing and isRedoing flags route that inverse: during an undo it goes to the redo stack under
 * the undone name. During a redo it goes to the undo stack with redo kept. Otherwise it goes to
 * the undo stack after redo is cleared. BeginUndoGroup and EndUndoGroup gather operations into one
 * composite entry. StateChanged is raised after Reset, Undo, Redo and each operation recorded
 * outside a group.
 */
using System;
using System.Collections.Generic;

namespace CalbeNoConsole
{
    public class UndoManager
    {
        #region Data members

        /// <summary>
        /// One recorded inverse: its display name, the callback and the two arguments passed to it.
        /// </summary>
        private class UndoOperation
        {
            public string Name;
            public InverseFunc Func;
            public object Arg1;
            public object Arg2;
        }

        /// <summary>
        /// Operations collected between BeginUndoGroup and EndUndoGroup; the stack makes replay run
        /// newest first.
        /// </summary>
        private class UndoGroup
        {
            public string Name;
            public Stack<UndoOperation> UndoStack;
        }

        private Stack<UndoOperation> undoStack;
        private Stack<UndoOperation> redoStack;
        /// <summary>
        /// Set only while a popped callback runs; AddInverseOperation reads this flag and isRedoing
        /// to pick the stack.
        /// </summary>
        private bool isUndoing;
        private bool isRedoing;
        /// <summary>
        /// Name of the entry being undone, given to the inverse that lands on the redo stack.
        /// </summary>
        private string undoName;
        /// <summary>
        /// Non-null while a group is open; Undo and Redo throw then.
        /// </summary>
        private UndoGroup undoGroup;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the class.
        /// </summary>
        public UndoManager()
        {
            this.undoStack = new Stack<UndoOperation>();
            this.redoStack = new Stack<UndoOperation>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Resets the undo manager.
        /// </summary>
        public void Reset()
        {
            this.undoStack.Clear();
            this.redoStack.Clear();
            this.isUndoing = false;
            this.isRedoing = false;
            this.undoName = null;
            this.undoGroup = null;
            OnStateChanged();
        }

        /// <summary>
        /// Undoes the last operation.
        /// </summary>
        public void Undo()
        {
            // A callback that calls Undo or Redo again is rejected.
            if (this.isUndoing || this.isRedoing)
                throw new InvalidOperationException("Undo within an undo / redo is unsupported");

            if (this.undoGroup != null)
                throw new InvalidOperationException("Cannot undo while an undo group is open");

            if (this.undoStack.Count > 0)
            {
                this.isUndoing = true;
                try
                {
                    // The entry is popped before its callback runs, and the callback records its
                    // inverse onto the redo stack. If the callback throws, the popped entry is not
                    // restored, though the flag is still cleared.
                    UndoOperation operation = this.undoStack.Pop();
                    this.undoName = operation.Name;
                    operation.Func(operation.Arg1, operation.Arg2);
                }
                finally
                {
                    this.isUndoing = false;
                }

                OnStateChanged();
            }
        }

        /// <summary>
        /// Redoes the last undone operation.
        /// </summary>
        public void Redo()
        {
            if (this.isUndoing || this.isRedoing)
                throw new InvalidOperationException("Redo within an undo / redo is unsupported");

            if (this.undoGroup != null)
                throw new InvalidOperationException("Cannot redo while an undo group is open");

            if (this.redoStack.Count > 0)
            {
                this.isRedoing = true;
                try
                {
                    UndoOperation operation = this.redoStack.Pop();
                    // The inverse recorded by this callback goes back onto the undo stack, and the
                    // remaining redo entries are kept because isRedoing is set.
                    operation.Func(operation.Arg1, operation.Arg2);
                }
                finally
                {
                    this.isRedoing = false;
                }

                OnStateChanged();
            }
        }

        /// <summary>
        /// Adds an inverse operation to the list of undo operations and resets
        /// the list of redo operations to empty.
        /// </summary>
        /// <param name="name">The name of the operation</param>
        /// <param name="func">A function that performs the inverse operation</param>
        /// <param name="arg1">The first function argument</param>
        /// <param name="arg2">The second function argument</param>
        public void AddInverseOperation(string name, InverseFunc func, object arg1, object arg2)
        {
            UndoOperation operation = new UndoOperation();
            operation.Name = name;
            operation.Func = func;
            operation.Arg1 = arg1;
            operation.Arg2 = arg2;

            // Inside a group, operations bypass both main stacks and raise no StateChanged until
            // EndUndoGroup.
            if (this.undoGroup != null)
            {
                this.undoGroup.UndoStack.Push(operation);
                return;
            }
            else if (isUndoing)
            {
                // Example with SavedProgram: an insert records "Add Row". Undoing it removes the
                // entry, which records an inverse named "Remove Row", renamed here to "Add Row" on
                // the redo stack. Redoing re-inserts and records "Add Row" on the undo stack.
                operation.Name = undoName;
                this.redoStack.Push(operation);
            }
            else
            {
                // A fresh change outside undo or redo discards all redo history.
                if (!isRedoing)
                    this.redoStack.Clear();
                this.undoStack.Push(operation);
            }

            OnStateChanged();
        }

        /// <summary>
        /// Gets the name of the next undo operation (or null if there is
        /// none).
        /// </summary>
        public string NextUndoName
        {
            get
            {
                if (this.undoStack.Count == 0)
                    return null;
                return this.undoStack.Peek().Name;
            }
        }

        /// <summary>
        /// Gets the name of the next redo operation (or null if there is
        /// none).
        /// </summary>
        public string NextRedoName
        {
            get
            {
                if (this.redoStack.Count == 0)
                    return null;
                return this.redoStack.Peek().Name;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The state of the undo/redo operations has changed
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Raises the <see cref="StateChanged"/> event.
        /// </summary>
        private void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Only one group may be open, and its name must not be null.
        /// </summary>
        public void BeginUndoGroup(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (this.undoGroup != null)
                throw new InvalidOperationException("Nested undo groups are unsupported");

            UndoGroup group = new UndoGroup();
            group.Name = name;
            group.UndoStack = new Stack<UndoOperation>();
            this.undoGroup = group;
        }

        public void EndUndoGroup()
        {
            if (this.undoGroup == null)
                throw new InvalidOperationException("No undo group was opened");

            UndoGroup group = this.undoGroup;
            this.undoGroup = null;

            // The group becomes a single entry and is routed like any operation, so during an undo
            // it lands on the redo stack. An empty group is still recorded.
            this.AddInverseOperation(group.Name, UndoUndoGroup, group, null);
        }

        /// <summary>
        /// Replays the group's operations newest first inside a new group with the same name. The
        /// inverses they record therefore form one composite entry for the opposite direction. The
        /// original group's stack is left empty.
        /// </summary>
        public void UndoUndoGroup(object arg1, object arg2)
        {
            UndoGroup group = (UndoGroup)arg1;

            this.BeginUndoGroup(group.Name);
           
            while (group.UndoStack.Count > 0)
            {
                UndoOperation operation = group.UndoStack.Pop();
                operation.Func(operation.Arg1, operation.Arg2);
            }

            this.EndUndoGroup();
        }
    }
}
