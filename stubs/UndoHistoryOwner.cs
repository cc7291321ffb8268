// Stand-in for the spreadsheet control that owns a workbook and keeps its undo history. That host
// program is not part of this library; this small owner takes the workbook's undo units and replays them.
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Stubs
{
    /// <summary>
    /// Keeps a workbook's undo and redo steps: the units of one transaction, nested ones included, make one step.
    /// </summary>
    public class UndoHistoryOwner : IWorkbookOwner
    {
        private readonly Stack<List<Action>> _undoSteps = new Stack<List<Action>>();
        private readonly Stack<List<Action>> _redoSteps = new Stack<List<Action>>();
        private List<Action> _transaction;
        private int _transactionDepth;
        private List<Action> _replayRecording;

        /// <summary>
        /// Begins a transaction, or a nested one inside the open transaction.
        /// </summary>
        public object BeginTransaction(Worksheet worksheet, ExcelChangeAction changeType)
        {
            if (_transactionDepth++ == 0)
                _transaction = new List<Action>();
            return _transaction;
        }

        /// <summary>
        /// Ends a transaction; when the outermost one ends, its units become one step.
        /// </summary>
        public void EndTransaction(object token)
        {
            if (--_transactionDepth == 0)
            {
                var step = _transaction;
                _transaction = null;
                this.AddStep(step);
            }
        }

        /// <summary>
        /// Takes an undo unit into the open transaction, or as a step of its own.
        /// </summary>
        public void AddUndoUnit(Action undoUnit)
        {
            if (_transaction != null)
                _transaction.Add(undoUnit);
            else
                this.AddStep(new List<Action> { undoUnit });
        }

        /// <summary>
        /// Undoes the last step; what it records meanwhile becomes a redo step.
        /// </summary>
        public void Undo()
        {
            this.Replay(_undoSteps, _redoSteps);
        }

        /// <summary>
        /// Redoes the last undone step; what it records meanwhile becomes an undo step.
        /// </summary>
        public void Redo()
        {
            this.Replay(_redoSteps, _undoSteps);
        }

        private void AddStep(List<Action> step)
        {
            if (step.Count == 0)
                return;

            if (_replayRecording != null)
            {
                _replayRecording.AddRange(step);
                return;
            }

            _undoSteps.Push(step);
            _redoSteps.Clear();
        }

        private void Replay(Stack<List<Action>> from, Stack<List<Action>> to)
        {
            var step = from.Pop();
            _replayRecording = new List<Action>();

            for (var i = step.Count - 1; i >= 0; i--)
                step[i]();

            if (_replayRecording.Count != 0)
                to.Push(_replayRecording);
            _replayRecording = null;
        }
    }
}
