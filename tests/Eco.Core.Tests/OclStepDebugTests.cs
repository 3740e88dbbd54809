/*
 * Drives step-by-step OCL evaluation from a second thread. DebugStepEvaluateInit registers a
 * callback that fires each time the evaluator stops, and the test thread resumes evaluation with
 * NextStep. The first run records each stop, checks both passes of collect over two cars, and
 * checks the two-element result. The second run requests BreakOnNext and expects the evaluation to
 * end with OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Eco.Ocl.Impl;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>The step evaluation behind the WPF OCL step debugger (038's OCLDebuggerStep).</summary>
  public class OclStepDebugTests
  {
    [Fact]
    public void EvaluationStopsAtEachNodeAndEachLoopPassUntilSteppedOnAndCanBeBrokenOff()
    {
      var space = new DemoEcoSpace();
      space.Active = true;
      var ann = new Person(space) { Name = "Ann" };
      new Car(space) { Plate = "AB", Owner = ann };
      new Car(space) { Plate = "CD", Owner = ann };
      var service = (ActionServiceImpl)space.GetEcoService<Eco.Services.IActionLanguageService>();

      var stops = new List<string>();
      var stopped = new AutoResetEvent(false);
      // Declared before it is assigned so that the callback lambda can read the step's visitor
      // once Init has returned.
      OclTypeServiceBase.DebugStep step = null;
      step = service.DebugStepEvaluateInit("self.Cars->collect(c|c.Plate)", ann.AsIObject(), null, null, () =>
      {
        var node = step.EvaluatorVisitor.StoppedOnNode;
        stops.Add(node is TBoldOclIteration it ? "pass " + it.LoopVarIndex + "/" + it.LoopVarCount : node.GetType().Name);
        stopped.Set();
      });
      var run = new Thread(() => service.DebugStepEvaluateRun(step));
      run.Start();
      // Waits with a 100 ms timeout so the loop notices when the evaluation thread finishes,
      // instead of blocking on a stop that never comes.
      while (run.IsAlive)
      {
        if (stopped.WaitOne(100))
          step.EvaluatorVisitor.NextStep();
      }
      Assert.Contains("pass 0/2", stops);
      Assert.Contains("pass 1/2", stops);
      Assert.Equal(2, ((Eco.ObjectRepresentation.IElementCollection)step.ResultEntry.OclNode.Element).Count);

      Exception broken = null;
      step = service.DebugStepEvaluateInit("self.Cars->size", ann.AsIObject(), null, null, () => stopped.Set());
      run = new Thread(() => { try { service.DebugStepEvaluateRun(step); } catch (Exception e) { broken = e; } });
      run.Start();
      Assert.True(stopped.WaitOne(5000));
      step.EvaluatorVisitor.BreakOnNext();
      step.EvaluatorVisitor.NextStep();
      run.Join();
      Assert.IsType<OperationCanceledException>(broken);
    }
  }
}
