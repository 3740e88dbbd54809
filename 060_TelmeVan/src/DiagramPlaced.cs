namespace TelmeVan {

using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;

[UmlElement(Id="{d8b9fdec-7807-4047-b19c-1b09f3de35a4}")]
[UmlTaggedValue("Eco.DefaultColor", "-922748211")]
[Preserve()]
[Checksum(-441524478)]
public class DiagramPlaced : Eco.ModelLayer.MdrSuper {
  public const int kRadiusOnPlacedClass = 5;
  public const int kRadiusOnStartAndFinalState = 15;

  public virtual int GetEffectiveColor() {
    return Color;
  }

  public virtual string GetModelElementIdForPlaced() {
    throw new Exception("Must implement in subclass");
  }

  [UmlElement(Id="da158ab9-3a20-4e4e-99de-b93f572dd913")]
  [UmlMetaAttribute("isQuery", true)]
  public virtual AbstractDiagram GetTheAbstractDiagramForThisSubClass() {
    throw new System.Exception("Missing GetTheAbstractDiagramForThisSubClass for " + GetType().Name);
  }
  public double GetRight() {
      return GetXYNestingSafe().X + RenderedWidth/2;
  }

  public double GetLeft() {
      return GetXYNestingSafe().X - RenderedWidth/2;
  }

  public double GetBottom() {
      return GetXYNestingSafe().Y + RenderedHeight;
  }
  public double GetTop()
  {
      return GetXYNestingSafe().Y;
  }
  private PointNoUI GetCenter()
  {
      PointNoUI p = GetXYNestingSafe();

      return new PointNoUI(p.X, p.Y + RenderedHeight / 2);
  }
  public virtual PointNoUI GetXYNestingSafe()
  {
      return new PointNoUI(x,y);
  }
public static System.Drawing.Color IntToColor(int intcolor)
{
    return System.Drawing.Color.FromArgb(intcolor);
}
public System.Drawing.Color GetEffectiveColorAsColor()
{
    return IntToColor(GetEffectiveColor());
}
public static void Delete(object selobj)
{
    IObject io = null;
    if (selobj is IEcoObject)
        io = (selobj as IEcoObject).AsIObject();
    if (io == null)
        return;

    if (io.Deleted)
        return;

    if (selobj is Eco.ModelLayer.Region)
        ((selobj as Eco.ModelLayer.Region).AsIObject() as IObject).Delete();
    else
    if (selobj is Eco.ModelLayer.Vertex)
    {
        (selobj as Eco.ModelLayer.Vertex).PreDelete();
        (selobj as Eco.ModelLayer.Vertex).AsIObject().Delete();
    }
    else
    if (selobj is Eco.ModelLayer.Transition)
        (selobj as Eco.ModelLayer.Transition).AsIObject().Delete();
    else
    if (selobj is TransitionSource)
    {
        Delete((selobj as TransitionSource).Transition);
        (selobj as TransitionSource).AsIObject().Delete();
    }
    else
    if (selobj is TransitionTarget)
    {
        Delete((selobj as TransitionTarget).Transition);
        if ((selobj as TransitionTarget).prev != null)
            Delete((selobj as TransitionTarget).prev);
        else 
            (selobj as TransitionTarget).AsIObject().Delete();
    }
    else
    if (selobj is PlacedState)
    {
        while ((selobj as PlacedState).TransitionSource.Count>0)
            Delete((selobj as PlacedState).TransitionSource[0]);

        while ((selobj as PlacedState).TransitionTarget.Count > 0)
            Delete((selobj as PlacedState).TransitionTarget[0]);

        Delete((selobj as PlacedState).Vertex);
        (selobj as PlacedState).AsIObject().Delete();
    }
    else
    if (selobj is Eco.ModelLayer.Package)
    {
        io.Delete();
    }
    else
    if (selobj is Eco.ModelLayer.Class)
    {
        io.Delete();
    }
    else
    if (selobj is Eco.ModelLayer.Attribute)
    {
            AttributeStateDiagram st = Eco.ModelLayer.Attribute_AttributeStateDiagram_Extender.GetAttributeStateDiagram(selobj as Eco.ModelLayer.Attribute);
            if (st != null)
                st.AsIObject().Delete();
        io.Delete();
    }
    else
    if (selobj is Diagram)
    {
        io.Delete();
    }
    else
    if (selobj is AttributeStateDiagram)
    {
        io.Delete();
    }
    else
    if (selobj is Eco.ModelLayer.Method)
    {
        io.Delete();
    }
    else
    if (selobj is AssociationEndConnection)
        Delete((selobj as AssociationEndConnection).AssociationEnd);
    else
    if (selobj is SpecializationConnection)
    {

        if ((selobj as SpecializationConnection).PlacedClass != null && (selobj as SpecializationConnection).PlacedClass.Class != null)
            (selobj as SpecializationConnection).PlacedClass.Class.Superclass = null;

        io.Delete();
    }
    else
    if (selobj is GeneralizationConnection)
    {
        io.Delete();
    }
    else
    if (selobj is Eco.ModelLayer.AssociationEnd)
    {
        Eco.ModelLayer.AssociationEnd ae = (selobj as Eco.ModelLayer.AssociationEnd);
        Eco.ModelLayer.AssociationEnd other = ae.OtherEnd;
        ae.Association.Class = null;
        ae.Association.AsIObject().Delete();                
    }
    else
    if (selobj is Eco.ModelLayer.Association)
    {
        Eco.ModelLayer.Association a = (selobj as Eco.ModelLayer.Association);
        a.Class = null;
        a.AsIObject().Delete();
    }
    else
    if (selobj is BaseViaPoint)
    {
        if ((selobj as BaseViaPoint).prev != null)
            Delete((selobj as BaseViaPoint).prev);

        if (!io.Deleted)
            io.Delete();

    }
    else
    if (selobj is PlacedNote)
        io.Delete();
    else
    if (selobj is VACDefinition)
    {
        foreach (PlacedVAC pvac in (selobj as VACDefinition).PlacedVAC.ToArray())
            pvac.AsIObject().Delete();

        io.Delete();
    }
    else
    if (selobj is VACDiagram)
        io.Delete();
    else
    if (selobj is VACStep)
        io.Delete();
    else
    if (selobj is Span)
    {
        (selobj as Span).OptOutConstraints.Clear();
        io.Delete();
    }
    else
    if (selobj is Category)
        io.Delete();
    else
    if (selobj is Report)
        io.Delete();
    else
    if (selobj is AbstractAction)
        io.Delete();

}
public PointNoUI GetMiddlePoint()
{
    return new PointNoUI(GetXYNestingSafe().X, GetXYNestingSafe().Y + RenderedHeight / 2);
}
public static double LenBetweenPoints(PointNoUI p1, PointNoUI p2)
{
    return LenBetweenPoints(p1.X, p1.Y, p2.X, p2.Y);
}

public static double LenBetweenPoints(double x1, double y1,double x2,double y2)
{
    return Math.Sqrt(Math.Pow(x1-x2,2)+Math.Pow(y1-y2,2));
}
public static RootedPointSideEnum CalcBestSideToUse(double x,double y,double r_w,double r_h)
{
    // find closest side (not shortest vector)
        //                    x               ,y
        double distup    =    LenBetweenPoints (x, y, x, 0);
        double distright =    LenBetweenPoints (x, y, r_w, y);
        double distdown  =    LenBetweenPoints (x, y, x, r_h);
        double distleft  =    LenBetweenPoints (x, y, 0, y);
    if (distup < distright && distup < distdown && distup < distleft)
        return RootedPointSideEnum.sideUp;
    else
        if (distright < distdown && distright < distleft) 
            return RootedPointSideEnum.sideRight;
        else
            if (distdown < distleft)
                return RootedPointSideEnum.sideBottom;
    else
        return RootedPointSideEnum.sideLeft;

    

}
public static void MoveToNextSide(RootedPoint rootedPoint)
{
    rootedPoint.SideToUse += 1;
    if (rootedPoint.SideToUse >= 4)
        rootedPoint.SideToUse = 0;    
}

public static RootedPointSideEnum CalcBestSideToUseFromOutsidePoint(double classx, double classy, double outx, double outy)
{
    double detx   =    outx - classx;
    double dety   =    outy - classy;



    if (detx > 0 && dety >= 0)
    {
        if (detx > dety)
            return RootedPointSideEnum.sideRight;
        else
            return RootedPointSideEnum.sideBottom;
    }
    else
    if (detx > 0 && dety < 0)
    {
        if (detx > (dety*-1))
            return RootedPointSideEnum.sideRight;
        else
            return RootedPointSideEnum.sideUp;
    }
    else
    if (detx <= 0 && dety < 0)
    {
        if ((detx *-1) > (dety * -1))
            return RootedPointSideEnum.sideLeft;
        else
            return RootedPointSideEnum.sideUp;
    }
    else
    if (detx <= 0 && dety > 0)
    {
        if ((detx * -1) > (dety))
            return RootedPointSideEnum.sideLeft;
        else
            return RootedPointSideEnum.sideBottom;
    }
    else
        return RootedPointSideEnum.sideUp;
}
public static IList<RootedPoint> CollectAllRootedPointsOnOneSide(DiagramPlaced dp, RootedPointSideEnum side)
        {
    if (dp is PseudoClassLinkClassConnectViaPoint)
    {
    }
    else
    {

        var vars = dp.AsIObject().ServiceProvider.GetEcoService<Eco.Services.IVariableFactoryService>().CreateVariableList("vS", (int)side);
        if (dp is PlacedClass)
            return dp.AsIObject().ServiceProvider.GetEcoService<Eco.Services.IOclService>().Evaluate(dp.AsIObject(), "generalizationConnection->union(specializationConnection)->union(associationConnection)->union(associationEndConnection)->select(sideToUse=vS)", vars).GetAsIList<RootedPoint>();    
        else
        if (dp is PlacedState)
            return dp.AsIObject().ServiceProvider.GetEcoService<Eco.Services.IOclService>().Evaluate(dp.AsIObject(), "transitionSource->union(transitionTarget)->select(sideToUse=vS)", vars).GetAsIList<RootedPoint>();
    }

    return new List<RootedPoint>();
}

    public static IList<RootedPoint> CollectAllRootedPointsAllSides(DiagramPlaced dp)
    {
        if (dp is PlacedClass)
            return dp.AsIObject().ServiceProvider.GetEcoService<Eco.Services.IOclService>().Evaluate(dp.AsIObject(), "generalizationConnection->union(specializationConnection)->union(associationConnection)->union(associationEndConnection)").GetAsIList<RootedPoint>();
        else
        if (dp is PlacedState)
            return dp.AsIObject().ServiceProvider.GetEcoService<Eco.Services.IOclService>().Evaluate(dp.AsIObject(), "transitionSource->union(transitionTarget)").GetAsIList<RootedPoint>();
        else
            return new List<RootedPoint>();
    }
public static void ReThinkWholeLine(BaseViaPoint baseViaPoint)
{
    BaseViaPoint bvp = baseViaPoint;
    while (bvp.prev != null)
        bvp = bvp.prev;

    while (bvp.next is FreeAirViaPoint)
        DeleteSingleFreeAirViaPoint(bvp.next as FreeAirViaPoint);
}
public static void DeleteSingleFreeAirViaPoint(FreeAirViaPoint freeAirViaPoint)
{
    if (freeAirViaPoint.prev != null && freeAirViaPoint.next != null)
    {
        freeAirViaPoint.prev.next = freeAirViaPoint.next;
        freeAirViaPoint.next = null;
        freeAirViaPoint.prev = null;
        DiagramPlaced.Delete(freeAirViaPoint);
    }
}
public static DiagramPlaced ResolvePlacedFromRootedPoint(RootedPoint crp)
{
    if (crp != null)
        return crp.ResolvePlaced();

    return null;
}
public static PointNoUI ScreenPos(BaseViaPoint bvp)
{
    if (bvp is RootedPoint)
    {
        bvp.GetScreenPos();
        DiagramPlaced dp = ResolvePlacedFromRootedPoint(bvp as RootedPoint);
        return new PointNoUI((dp.x + dp.RenderedWidth / 2) + bvp.x, dp.y + bvp.y);
    }
    else
        return new PointNoUI(bvp.x, bvp.y);
}

internal class ConnectionInfo
{
    internal RootedPoint rp;
    internal PointNoUI pointtoaimfor;
    internal double angle;
    internal double Straight90SolutionPos;
    internal BaseViaPoint viapointtarget ;
    internal bool Use90Degree;
    internal double Use90DegreeStart;
    internal double Use90DegreeStop;
}
private static int CompareOnAngle(ConnectionInfo ci1, ConnectionInfo ci2)
{
    return ci1.angle.CompareTo(ci2.angle);
}
private static double GetAngle(PointNoUI p1, PointNoUI p2)
{
    return Math.Atan2(p1.X - p2.X, p1.Y - p2.Y);
}

        public static void ReThinkWholePlacedClassSide(DiagramPlaced diagramPlaced, RootedPointSideEnum side)
        {
            var rpslist = CollectAllRootedPointsOnOneSide(diagramPlaced, side);

            foreach (RootedPoint rp in rpslist)
            {
                ReThinkWholeLine(rp);
            }
            ReThinkWholePlacedClassSideOnCurrentLinesInternal(diagramPlaced, side, rpslist);
        }
        public static void ReThinkWholePlacedClassSideOnCurrentLines(DiagramPlaced diagramPlaced, RootedPointSideEnum side)
        {
            var rpslist = CollectAllRootedPointsOnOneSide(diagramPlaced, side);
            ReThinkWholePlacedClassSideOnCurrentLinesInternal(diagramPlaced, side, rpslist);
        }
        private static void ReThinkWholePlacedClassSideOnCurrentLinesInternal(DiagramPlaced diagramPlaced, RootedPointSideEnum side, IList<RootedPoint> rpslist)
        {
            List<ConnectionInfo> r90 = new List<ConnectionInfo>();
            List<ConnectionInfo> all90 = new List<ConnectionInfo>();
            double angle90aim = 30.0;

            var left = diagramPlaced.GetLeft();
            var right = diagramPlaced.GetRight();
            var top = diagramPlaced.GetTop();
            var bottom = diagramPlaced.GetBottom();
            var middlec = diagramPlaced.GetCenter();
            double startSectionFor90DegreePoints;
            double lengthSectionFor90DegreePoints;

            diagramPlaced.GetSectionFor90DegreePoints(side, out startSectionFor90DegreePoints, out lengthSectionFor90DegreePoints);

            for (int i = 0; i < rpslist.Count; i++)
            {
                // vinkel = GRader(ATAN2((px-cx); (py-cy)))

                ConnectionInfo ci = new ConnectionInfo
                {
                    rp = rpslist[i],
                    viapointtarget = GetBestPointToCompareWith(rpslist[i]),
                };
                ci.pointtoaimfor = ci.viapointtarget.GetScreenPos();

                r90.Add(ci);

                PointNoUI thispixel = new PointNoUI(rpslist[i].x, rpslist[i].y);
                thispixel.X += diagramPlaced.x;
                thispixel.Y += diagramPlaced.y;

                if (side==RootedPointSideEnum.sideUp)
                    ci.angle = 360 * GetAngle(middlec, ci.pointtoaimfor) / (2 * Math.PI);
                else
                    ci.angle = 360 * GetAngle(ci.pointtoaimfor, middlec) / (2 * Math.PI);

                // This rule stops infiniteloop when class aling in x and y
                if (side == RootedPointSideEnum.sideUp && (ci.angle > 90 - angle90aim || ci.angle < -90 + angle90aim))
                    rpslist[i].SideToUse = (int)RootedPointSideEnum.sideBest;
                if (side == RootedPointSideEnum.sideLeft && (ci.angle < -180 + angle90aim || ci.angle > 0 - angle90aim))
                    rpslist[i].SideToUse = (int)RootedPointSideEnum.sideBest;
                if (side == RootedPointSideEnum.sideBottom && (ci.angle < -90 + angle90aim || ci.angle > 90 - angle90aim))
                    rpslist[i].SideToUse = (int)RootedPointSideEnum.sideBest;
                if (side == RootedPointSideEnum.sideRight && (ci.angle > 180 - angle90aim || ci.angle < 0+angle90aim))
                    rpslist[i].SideToUse = (int)RootedPointSideEnum.sideBest;






                RootedPointSideEnum possiblyupdatedside = (RootedPointSideEnum)rpslist[i].SideToUse;

                // We are only interested in opposite lines
                
                double startSectionOtherEnd=0;
                double lengthSectionOtherEnd=0;
                if (ci.viapointtarget is RootedPoint)
                {
                    DiagramPlaced otherEndDiagramPlaced = (ci.viapointtarget as RootedPoint).ResolvePlaced();
                    if (otherEndDiagramPlaced!=null)
                        otherEndDiagramPlaced.GetSectionFor90DegreePoints(possiblyupdatedside, out startSectionOtherEnd, out lengthSectionOtherEnd);

                }

                if (ci.rp.NextLegDrawKind == 1 ||
                    (ci.rp.prev != null && ci.rp.prev.NextLegDrawKind == 1))
                {
                    // Skip 90 degree on diagonal lines. This is because of hard to use direction
                    // Could probably solved more optimalize, but for now - this is the choice
                }
                else 
                    if (possiblyupdatedside != RootedPointSideEnum.sideLeft && possiblyupdatedside != RootedPointSideEnum.sideRight
                    && possiblyupdatedside != RootedPointSideEnum.sideUp && possiblyupdatedside != RootedPointSideEnum.sideBottom)
                {

                }
                else {
                    if (startSectionFor90DegreePoints<startSectionOtherEnd+ lengthSectionOtherEnd
                        && 
                        startSectionFor90DegreePoints+ lengthSectionFor90DegreePoints>startSectionOtherEnd)
                    {
                        ci.Use90Degree = true;
                        ci.Use90DegreeStart=Math.Max(startSectionFor90DegreePoints, startSectionOtherEnd);
                        ci.Use90DegreeStop = Math.Min(startSectionFor90DegreePoints+ lengthSectionFor90DegreePoints, startSectionOtherEnd+lengthSectionOtherEnd);

                        all90.Add(ci);
                    }

                }
            }

            if (all90.Count > 0)
            {

                RootedPointSideEnum possiblyupdatedside = (RootedPointSideEnum)all90[0].rp.SideToUse;
                all90.Sort((a, b) => (int)(a.Use90DegreeStart - b.Use90DegreeStart));

                List<List<ConnectionInfo>> buckets = new List<List<ConnectionInfo>>();
                int bucketindex = 0;
                double lastSolution = all90[0].Use90DegreeStart;
                buckets.Add(new List<ConnectionInfo>());

                foreach (ConnectionInfo ci in all90)
                {
                    if (lastSolution== ci.Use90DegreeStart)
                    {
                        buckets[bucketindex].Add(ci);
                    }
                    else
                    {
                        lastSolution = ci.Use90DegreeStart;
                        buckets.Add(new List<ConnectionInfo>());
                        bucketindex++;
                        buckets[bucketindex].Add(ci);
                    }

                }    
                foreach (List<ConnectionInfo> bucket in buckets)
                {
                    double StartOfOptimum = bucket[0].Use90DegreeStart;
                    double SectionWidthOfOptimum = (bucket[0].Use90DegreeStop - bucket[0].Use90DegreeStart) / bucket.Count;


                    if (all90.Count == 1 || SectionWidthOfOptimum >= bucket[0].rp.ResolvePlaced().AbstractDiagramGeneric.SnapGridSize)
                    {
                        // Place them at calculated position
                        // Choose "Highest" and move others as much as they can go along line, starting from HighestPoint
                        //
                        //                                                     |
                        //   C-   C-      C-C-        side = left               |
                        //   C           C-C-                                    |
                        //   C                                                   |
                        //   C-C-C-C-C-C-C-C-C-C-C-C-C-C-C-C-C-C-C-C- 
                        //                                                       |
                        //
                        // Requirement:  Same side and side is properlary calculated (for correct sectionstart and sectinstop//
                        foreach (ConnectionInfo ci in bucket)
                        {
                            ci.Straight90SolutionPos = StartOfOptimum;
                            StartOfOptimum += SectionWidthOfOptimum;


                            RootedPoint OtherEnd = ci.viapointtarget as RootedPoint;
                            DiagramPlaced otherend = OtherEnd.ResolvePlaced();

                            if (possiblyupdatedside == RootedPointSideEnum.sideLeft || possiblyupdatedside == RootedPointSideEnum.sideRight)
                            {
                                ci.rp.y = ci.Straight90SolutionPos - top;
                                OtherEnd.y = ci.Straight90SolutionPos - otherend.GetTop();
                            }
                            else
                                if (possiblyupdatedside == RootedPointSideEnum.sideBottom || possiblyupdatedside == RootedPointSideEnum.sideUp)
                            {
                                ci.rp.x = ci.Straight90SolutionPos - (left + (diagramPlaced.RenderedWidth / 2));
                                OtherEnd.x = ci.Straight90SolutionPos - (otherend.GetLeft() + (otherend.RenderedWidth / 2));
                            }

                        }

                    }
                }
            }
            List<ConnectionInfo> onsideup = new List<ConnectionInfo>();
            List<ConnectionInfo> onsidedown = new List<ConnectionInfo>();
            List<ConnectionInfo> onsidenotused = new List<ConnectionInfo>();

            PointNoUI pm = diagramPlaced.GetCenter();

            foreach (ConnectionInfo ci in r90)
            {
                if (ci.Use90Degree)
                {
                    // Used in 90 degree angle, do not resort again
                }
                else
                {
                    onsidenotused.Add(ci);

                    RootedPointSideEnum possiblyupdatedside = (RootedPointSideEnum)ci.rp.SideToUse;
                    PointNoUI thispoint = ci.rp.GetScreenPos();
                    RootedPoint otherend = ci.viapointtarget as RootedPoint;
                    if (otherend!=null)
                    {
                        DiagramPlaced dp = otherend.ResolvePlaced();
                        if (dp != null)
                        {
                            thispoint = dp.GetCenter();
                        }
                    }

                    if (possiblyupdatedside == RootedPointSideEnum.sideLeft)
                    {
                        if (thispoint.Y > middlec.Y)
                            onsidedown.Add(ci);
                        else
                            onsideup.Add(ci);
                    }
                    else
                    if (possiblyupdatedside == RootedPointSideEnum.sideBottom)
                    {
                        if (thispoint.X > middlec.X)
                            onsidedown.Add(ci);
                        else
                            onsideup.Add(ci);
                    }
                    else
                    if (possiblyupdatedside == RootedPointSideEnum.sideRight)
                    {
                        if (thispoint.Y > middlec.Y)
                            onsidedown.Add(ci);
                        else
                            onsideup.Add(ci);
                    }
                    else
                    if (possiblyupdatedside == RootedPointSideEnum.sideUp)
                    {
                        if (thispoint.X > middlec.X)
                            onsidedown.Add(ci);
                        else
                            onsideup.Add(ci);
                    }


                }


            }

            double height = right - left;
            double top1 = left;
            if (side == RootedPointSideEnum.sideLeft || side == RootedPointSideEnum.sideRight)
            {
                height = bottom - top;
                top1 = top;
            }

            if (all90.Count > 0)
            {
                // Sorts from >180 -> 0 -> <180
                onsideup.Sort(CompareOnAngle);
                SpreadAlongSide(diagramPlaced, side, onsideup, top1 + 5, startSectionFor90DegreePoints);


                onsidedown.Sort(CompareOnAngle);
                SpreadAlongSide(diagramPlaced, side, onsidedown, startSectionFor90DegreePoints+lengthSectionFor90DegreePoints, top1 + height - 5);

            }
            else
            {
                // Sorts from >180 -> 0 -> <180
                onsidenotused.Sort(CompareOnAngle);
                SpreadAlongSide(diagramPlaced, side, onsidenotused, top1 + 5, top1 + height - 5);

            }



        }

        private static void SpreadAlongSide(DiagramPlaced dp, RootedPointSideEnum side, List<ConnectionInfo> connections, double start, double stop)
        {
            if (connections.Count == 0)
                return;
            double pos = 0;
            // Dela upp placering på längden

            double step = (stop - start) / connections.Count;
            if (connections.Count == 1)
                pos = (stop - start) / 2;

            double subtractPosition = dp.GetTop(); //it is y or x
            if (side == RootedPointSideEnum.sideBottom || side == RootedPointSideEnum.sideUp)
            {
                subtractPosition = dp.GetLeft() + (dp.RenderedWidth/2); //it is y or x
            }

            foreach (ConnectionInfo ci in connections)
            {
                if (side == RootedPointSideEnum.sideLeft)
                {
                    ci.rp.y = start + pos- subtractPosition;
                }
                else
                if (side == RootedPointSideEnum.sideRight)
                {
                    ci.rp.y = stop - pos - subtractPosition;
                }
                else
                if (side == RootedPointSideEnum.sideBottom)
                {
                    ci.rp.x = start + pos - subtractPosition;
                }
                else
                if (side == RootedPointSideEnum.sideUp)
                {
                    ci.rp.x = stop - pos - subtractPosition;
                }


                pos += step;

            }
        }

        private void GetSectionFor90DegreePoints(RootedPointSideEnum possiblyupdatedside, out double startSectionFor90DegreePoints, out double lengthSectionFor90DegreePoints)
        {
            startSectionFor90DegreePoints = 0;
            lengthSectionFor90DegreePoints = 0;
            if (possiblyupdatedside == RootedPointSideEnum.sideLeft || possiblyupdatedside == RootedPointSideEnum.sideRight)
            {
                //
                //      |----------|                      ^
                // 90   | Y        |   90                |
                // ----- Ytop/4     |                     |
                // ----- Ymiddle    |                    Height
                // ----- Ybottom/4  |                     |
                //      | Y        |                     |
                //       ----------                       V

                double height = this.GetBottom() - this.GetTop() -10;
                startSectionFor90DegreePoints = this.GetTop()+5 + height / 4;
                lengthSectionFor90DegreePoints = height / 2;

            }
            else
                if (possiblyupdatedside == RootedPointSideEnum.sideBottom || possiblyupdatedside == RootedPointSideEnum.sideUp)
            {
            //                Xleft1/4
            //  ------- ------ ------- ------ -------
            // |    90 |    90|       |90    | 90    |
            // |      A|      |       |      |       |
            // |-------| -----|------ |------|-------|  Height (this+height/2)
            // |       |      |       |      |       |
            // |    90 |    90|       |90    | 90    |
            //  ------- ------ ------- ------ -------
            //               Xlef+width/4
                double lenght = this.GetRight() - this.GetLeft() -10;
                startSectionFor90DegreePoints = this.GetLeft()+5 + lenght / 4;
                lengthSectionFor90DegreePoints = lenght / 2;

            }
        }
        private static BaseViaPoint GetBestPointToCompareWith(RootedPoint rp)
        {
            BaseViaPoint ret = rp;

            if (rp.prev != null)
            {
                ret = rp.prev;
                if (rp.prev.NextLegDrawKind==1)
                {
                    if (rp.prev.prev != null)
                    ret=rp.prev.prev;
                }
            }
            else
            if (rp.next != null)
            {
                ret = rp.next;
                if (rp.next.NextLegDrawKind == 1)
                {
                    if (rp.next.next != null)
                    ret=rp.next.next;
                }
            }

            return ret;
        }

        internal static bool IsP3BetweenP1P2(double p1,double p2,double p3,bool equalityIsOk)
        {
            if (equalityIsOk)
            {
                if ((Math.Round(p1,5)>= Math.Round(p3,5) && Math.Round(p2,5) <= Math.Round(p3,5)) ||
                    (Math.Round(p2,5) >= Math.Round(p3,5) && Math.Round(p1,5) <= Math.Round(p3,5)) )
                return true;
            }
            else
            {
                if ((Math.Round(p1,5) > Math.Round(p3,5) && Math.Round(p2,5) < Math.Round(p3,5))||
    (Math.Round(p2, 5) > Math.Round(p3, 5) && Math.Round(p1, 5) < Math.Round(p3, 5)))
                    return true;
            }
            return false;
        }
        internal static void GetkAndm(PointNoUI p1, PointNoUI p2,out double k,out double m,out bool isvertical,out bool ishorizontal)
        {
            k=0;
            m=0;
            isvertical=false;
            ishorizontal=false;
            if (p2.X == p1.X)
            {
                isvertical=true;
            }
            if (p2.Y == p1.Y)
            {
                ishorizontal=true;
            }

            double xdist = p2.X - p1.X;
            if (Math.Abs(xdist)<0.000001)
                xdist=0.000001 * Math.Sign(xdist);
            k = (p2.Y - p1.Y) / (xdist);  
            m = p1.Y - k * p1.X;  

        }

        public static bool GetSolutionPoint(PointNoUI p1,PointNoUI p2,PointNoUI p3,PointNoUI p4, out PointNoUI solution,bool equalityIsOk)
        {
            /*
            y = k1*x + m1
            y = k2*x + m2

            prepare:
            k1*x + m1 = k2*x + m2
            k1*x - k2*x = m2 - m1
            x (k1-k2) = m2-m1
            x = (m2-m1) / (k1-k2)
            y = k1*((m2-m1) / (k1-k2)) + m1 
            */
            double k1, k2, m1, m2;
            bool isvertical1, ishorizontal1, isvertical2, ishorizontal2;

            GetkAndm(p1, p2, out k1, out m1,out isvertical1,out ishorizontal1);
            GetkAndm(p3, p4, out k2, out m2,out isvertical2,out ishorizontal2);


            if (isvertical1 && isvertical2)
            {

            }
            else
                if (ishorizontal1 && ishorizontal2)
            {

            }
            else
                if (ishorizontal1 && isvertical2)
            {
                if (IsP3BetweenP1P2(p1.X, p2.X, p3.X, equalityIsOk)    &&
                    IsP3BetweenP1P2(p3.Y, p4.Y, p1.Y, equalityIsOk))
                {

                    solution= new PointNoUI(p3.X, p1.Y);
                    return true;

                }
            }
            else
            if (isvertical1 && ishorizontal2)
            {
                if (IsP3BetweenP1P2(p1.Y, p2.Y, p3.Y, equalityIsOk)    &&
                    IsP3BetweenP1P2(p3.X, p4.X, p1.X, equalityIsOk))
                {
                    solution = new PointNoUI(p1.X, p3.Y);
                    return true;
                }
            }
            else
            if (isvertical1 == true)
            {

                solution = new PointNoUI(p1.X, k2*p1.X+m2);


                if (IsP3BetweenP1P2(p1.Y, p2.Y, solution.Y, equalityIsOk) &&
                    IsP3BetweenP1P2(p3.X, p4.X, solution.X, equalityIsOk) &&
                    IsP3BetweenP1P2(p3.Y, p4.Y, solution.Y, equalityIsOk))
                    return true;


            }
            else
                if (isvertical2 == true)
            {

                solution = new PointNoUI(p3.X, k1*p3.X+m1);

                if (IsP3BetweenP1P2(p3.Y, p4.Y, solution.Y, equalityIsOk) &&
                    IsP3BetweenP1P2(p1.X, p2.X, solution.X, equalityIsOk) &&
                    IsP3BetweenP1P2(p1.Y, p2.Y, solution.Y, equalityIsOk))
                    return true;

            }
            else
                if (ishorizontal1 == true)
            {
                solution = new PointNoUI((p1.Y - m2) / k2, p1.Y);
               
                if (IsP3BetweenP1P2(p1.X, p2.X, solution.X, equalityIsOk) &&
                    IsP3BetweenP1P2(p3.X, p4.X, solution.X, equalityIsOk) &&
                    IsP3BetweenP1P2(p3.Y, p4.Y, solution.Y, equalityIsOk))
                    return true;

            }
            else
                if (ishorizontal2 == true)
            {
                solution = new PointNoUI((p3.Y - m1) / k1, p3.Y);

                if (IsP3BetweenP1P2(p3.X, p4.X, solution.X, equalityIsOk) &&
                    IsP3BetweenP1P2(p1.X, p2.X, solution.X, equalityIsOk) &&
                    IsP3BetweenP1P2(p1.Y, p2.Y, solution.Y, equalityIsOk))
                    return true;
            }
            else
            {
                if (k1 != k2)
                {
                     var pos = (m2 - m1) / (k1 - k2);

                    solution = new PointNoUI(pos, k1 * pos + m1);

                    // Need to check for actual linelegth
                    if (IsP3BetweenP1P2(p1.X, p2.X, solution.X, equalityIsOk) &&
                        IsP3BetweenP1P2(p3.Y, p4.Y, solution.Y,equalityIsOk)&&
                        IsP3BetweenP1P2(p3.X, p4.X, solution.X,equalityIsOk )&&
                        IsP3BetweenP1P2(p1.Y, p2.Y, solution.Y,equalityIsOk))
                    {
                        return true;
                    }

                }
            }


            solution=new PointNoUI(0, 0);
            return false; // It was parallell line, they will never meet.
        }

        public static void SetInitialPositionOnRootedPoint(RootedPoint rp,PointNoUI pixpos,PointNoUI pixpos_end)
        {
            DiagramPlaced dp=ResolvePlacedFromRootedPoint(rp);
            if (dp != null)
            {
                PointNoUI p1 = new PointNoUI(dp.x - (dp.RenderedWidth / 2), dp.y);
                PointNoUI p2 = p1;
                p2.X += dp.RenderedWidth;
                PointNoUI p3 = p2;
                p3.Y += dp.RenderedHeight;
                PointNoUI p4 = p1;
                p4.Y += dp.RenderedHeight;


                PointNoUI solution1 = pixpos;
                //Use these points to decide side
                if (GetSolutionPoint(p1, p2, pixpos, pixpos_end, out solution1, true))
                    rp.SideToUse = (int)RootedPointSideEnum.sideUp;
                else
                    if (GetSolutionPoint(p2, p3, pixpos, pixpos_end, out solution1, true))
                        rp.SideToUse = (int)RootedPointSideEnum.sideRight;
                else
                    if (GetSolutionPoint(p3, p4, pixpos, pixpos_end, out solution1, true))
                        rp.SideToUse = (int)RootedPointSideEnum.sideBottom;
                else
                    if (GetSolutionPoint(p1, p4, pixpos, pixpos_end, out solution1, true))
                        rp.SideToUse = (int)RootedPointSideEnum.sideLeft;
                else
                    rp.SideToUse = (int)RootedPointSideEnum.sideBest;


                if (rp.SideToUse != (int)RootedPointSideEnum.sideBest)
                {
                    rp.x = solution1.X - dp.x;
                    rp.y = solution1.Y - dp.y;
                }

            }
        }

        public static void SetInitialSideToUse(RootedPoint crp, PointNoUI pixpos)
        {
            BaseViaPoint bvp;
            if (crp.next != null)
                bvp = crp.next;
            else
                bvp = crp.prev;

            if (bvp != null)
            {
                double solutionx = bvp.x;
                double solutiony = bvp.y;
                if (bvp is RootedPoint)
                {
                    DiagramPlaced dp = ResolvePlacedFromRootedPoint(bvp as RootedPoint);
                    if (dp != null)
                    {
                        solutionx = dp.x + (dp.RenderedWidth / 2);
                        solutiony = dp.y + (dp.RenderedHeight / 2);
                    }
                }

                crp.SideToUse = (int)CalcBestSideToUseFromOutsidePoint(pixpos.X, pixpos.Y, solutionx, solutiony);

                // Need to update positions since laser gets fired from the other placed that should use new climbing rules - not the
                // original one at receiving end
                DiagramPlaced crpplaced = DiagramPlaced.ResolvePlacedFromRootedPoint(crp);
                if (crpplaced != null)
                {
                    crp.x = pixpos.X-(crpplaced.x + (crpplaced.RenderedWidth / 2));
                    crp.y = pixpos.Y-(crpplaced.y);
                }

            }
        }

    public static void SetConflictFreePositionOnRootedPoint(RootedPoint rootedPoint)
    {
        DiagramPlaced dp=ResolvePlacedFromRootedPoint(rootedPoint);
        PointNoUI pixpos;
        pixpos = new PointNoUI(dp.x + (dp.RenderedWidth / 2), dp.y + (dp.RenderedHeight / 2));

        SetInitialSideToUse(rootedPoint, pixpos);

        IList<RootedPoint> rps=CollectAllRootedPointsOnOneSide(dp, (RootedPointSideEnum)rootedPoint.SideToUse);
        double bucketarea = 0;
        switch ((RootedPointSideEnum)rootedPoint.SideToUse)
        {
            case RootedPointSideEnum.sideBest:
                break;
            case RootedPointSideEnum.sideLeft:
            case RootedPointSideEnum.sideRight: // height
                bucketarea = dp.RenderedHeight;
                break;
            case RootedPointSideEnum.sideUp:
            case RootedPointSideEnum.sideBottom: //width
                bucketarea = dp.RenderedWidth;
                break;

        }
        FindFreeBucket(rootedPoint, rps, bucketarea, 10);
    }
        internal class Bucket
        {
            internal int id;
            internal List<RootedPoint> contents=new List<RootedPoint>();
        }
        
        private static int CompareBuckets(Bucket b1,Bucket b2)
        {
            return 0;
        }

private static void FindFreeBucket(RootedPoint rootedPoint, IList<RootedPoint> rps, Double bucketarea,int bucketCount)
{
    // ********************************************************************************
    // Create temporary buckets
    // ********************************************************************************
    if (bucketarea == 0)
        bucketarea=1;
    List<Bucket> freePositionOnSideUp = new List<Bucket>();
    for (int i = 0; i < bucketCount; i++)
    {
        freePositionOnSideUp.Add(new Bucket()); 
        freePositionOnSideUp[i].id = i; 
    }

    // ********************************************************************************
    // Fill buckets
    // ********************************************************************************

    foreach (RootedPoint toCheck in rps)
    {
        if (toCheck == rootedPoint)
            continue;

        int insertIndex = 0;

        switch ((RootedPointSideEnum)rootedPoint.SideToUse)
        {
            case RootedPointSideEnum.sideBest:
                break;
            case RootedPointSideEnum.sideLeft:
            case RootedPointSideEnum.sideRight: // height
                insertIndex= (int)Math.Round((bucketCount *( toCheck.y/ bucketarea)));
                break;
            case RootedPointSideEnum.sideUp:
            case RootedPointSideEnum.sideBottom: //width
                insertIndex = (int)Math.Round(bucketCount * ((bucketarea/2 + toCheck.x) / bucketarea));
                break;

        }
            
        freePositionOnSideUp[Math.Max(0, Math.Min(insertIndex,freePositionOnSideUp.Count-1))].contents.Add(toCheck);


    }

    // ********************************************************************************
    // Clean edges
    // ********************************************************************************
    int bucketsToRemoveInEachSide = (int)Math.Round(bucketCount * (5 / bucketarea));
    
    while (bucketsToRemoveInEachSide > 0 && freePositionOnSideUp.Count > 1)
    {
        freePositionOnSideUp.RemoveAt(0);
        freePositionOnSideUp.RemoveAt(freePositionOnSideUp.Count - 1);
        bucketsToRemoveInEachSide--;
    }

    // ********************************************************************************
    // Find prefer position
    // ********************************************************************************
    BaseViaPoint bvp;
    if (rootedPoint.next != null)
        bvp = rootedPoint.next;
    else
        bvp = rootedPoint.prev;

    var dp = DiagramPlaced.ResolvePlacedFromRootedPoint(rootedPoint);
    if (dp == null)
        return;

    var dpend = bvp is RootedPoint ? DiagramPlaced.ResolvePlacedFromRootedPoint(bvp as RootedPoint) : null;
    if (dpend == null)
        return;

    var X1 = (rootedPoint.x + dp.x + dp.RenderedWidth / 2);
    var Y1 = (rootedPoint.y + dp.y + dp.RenderedHeight / 2);
    var X2 = (bvp.x + (dpend != null ? dpend.x + dpend.RenderedWidth / 2 : 0));
    var Y2 = (bvp.y + (dpend != null ? dpend.y + dpend.RenderedHeight / 2 : 0));

    // Vertical segment:

    double VX1=0;
    double VY1=0;
    double VX2=0;
    double VY2=0;
    

    switch ((RootedPointSideEnum)rootedPoint.SideToUse)
    {
        case RootedPointSideEnum.sideLeft:
                VX1 = dp.x;
                VY1 = dp.y;
                VX2 = dp.x;
                VY2 = dp.y + dp.RenderedHeight;
                break;
            case RootedPointSideEnum.sideRight:
                VX1 = dp.x +dp.RenderedWidth;
            VY1 = dp.y;
            VX2 = dp.x + dp.RenderedWidth;
            VY2 = dp.y + dp.RenderedHeight;
            break;
            case RootedPointSideEnum.sideUp:
                VX1 = dp.x;
                VY1 = dp.y;
                VX2 = dp.x+dp.RenderedWidth;
                VY2 = dp.y;
                break;
            case RootedPointSideEnum.sideBottom:
                VX1 = dp.x;
                VY1 = dp.y+dp.RenderedHeight;
                VX2 = dp.x + dp.RenderedWidth;
                VY2 = dp.y + dp.RenderedHeight;
                break;
        }

    var denominator = Math.Round((VY2 - VY1) * (X2 - X1) - (VX2 - VX1) * (Y2 - Y1),5);
    double mu1 = 0;
    double mu2 = 0;
    if (denominator != 0)
    {
          mu1 = ((VX2 - VX1) * (Y1 - VY1) - (VY2 - VY1) * (X1 - VX1)) / denominator;
          mu2 = ((X2 - X1) * (Y1 - VY1) - (Y2 - Y1) * (X1 - VX1)) / denominator;
    }

    var MiddleBetweenLinesX = (X1 + mu1 * (X2 - X1));
    var MiddleBetweenLinesY = (Y1 + mu1 * (Y2 - Y1));

    var preferedPosition = Convert.ToInt32(freePositionOnSideUp.Count / 2);
    switch ((RootedPointSideEnum)rootedPoint.SideToUse)
    {
        case RootedPointSideEnum.sideBest:
            break;
        case RootedPointSideEnum.sideRight:
        case RootedPointSideEnum.sideLeft: // height
            preferedPosition = Convert.ToInt32(((double)(MiddleBetweenLinesY - dp.y) / bucketarea) * (freePositionOnSideUp.Count-1));
            break;
        case RootedPointSideEnum.sideUp:
        case RootedPointSideEnum.sideBottom: //width
            preferedPosition = Convert.ToInt32(((double)(MiddleBetweenLinesX - dp.x) / bucketarea) * (freePositionOnSideUp.Count - 1));
            break;

    }
    if (preferedPosition < 0)
        preferedPosition = 0;

    if (preferedPosition >= freePositionOnSideUp.Count)
        preferedPosition = freePositionOnSideUp.Count - 1;


    // ********************************************************************************
    // Go like throwing a stone in a pond, ripples are farther distance when around preferedPosition
    // ********************************************************************************

    // Throwing mechanism
    for (int i = 0; i < freePositionOnSideUp.Count; i++)
    {
        int thisPosition = preferedPosition + ((i / 2) * ((i % 2)==0 ? 1 : -1));

        if (thisPosition >= 0 && thisPosition < freePositionOnSideUp.Count && freePositionOnSideUp[thisPosition].contents.Count == 0)
        {
            var bucketid = freePositionOnSideUp[thisPosition].id;
            switch ((RootedPointSideEnum)rootedPoint.SideToUse)
            {
                case RootedPointSideEnum.sideBest:
                    break;
                case RootedPointSideEnum.sideLeft:
                case RootedPointSideEnum.sideRight: // height
                    rootedPoint.y = ((bucketarea * bucketid) / bucketCount);
                    break;
                case RootedPointSideEnum.sideUp:
                case RootedPointSideEnum.sideBottom: //width
                    rootedPoint.x = ((bucketarea * bucketid) / bucketCount)-(bucketarea/2);
                    break;

            }
            // Stop here
            return;
        }

    }
    if (bucketCount > 100)
        return;

    FindFreeBucket(rootedPoint,rps, bucketarea, bucketCount + 2);
}

public static RootedPoint FindOtherEnd(RootedPoint rp)
{
    BaseViaPoint firstVP = rp;
    if (firstVP.next != null)
    {
        while (firstVP.next != null)
            firstVP = firstVP.next;

        if (firstVP is LinkClassConnectViaPoint)
            firstVP = (firstVP as LinkClassConnectViaPoint).AssociationEndConnection;

        return firstVP as RootedPoint;
    }
    else
    if (firstVP.prev != null)
    {
        while (firstVP.prev != null)
            firstVP = firstVP.prev;

        if (firstVP is LinkClassConnectViaPoint)
            firstVP = (firstVP as LinkClassConnectViaPoint).AssociationEndConnection;

        return firstVP as RootedPoint;
    }
    else
        return null;

}

public void SolveMoveOfLinesGoingThruSelf()
{
    PointNoUI p1 = new PointNoUI(this.GetLeft(), this.GetTop());
    PointNoUI p2 = p1;
    p2.X += this.RenderedWidth;
    PointNoUI p3 = p2;
    p3.Y += this.RenderedHeight;
    PointNoUI p4 = p1;
    p4.Y += this.RenderedHeight;

    var rpslist = DiagramPlaced.CollectAllRootedPointsAllSides(this);

    // Each point  
    foreach (RootedPoint rp in rpslist)
    {

        // Only check if general problem resides here
        var decidedside = (RootedPointSideEnum)rp.SideToUse;

        PointNoUI thispixel = rp.GetScreenPos();

        PointNoUI otherpixel = new PointNoUI(0, 0);
        PointNoUI inVector = new PointNoUI(-1, -1);
        if (rp.next != null)
            inVector = rp.next.GetScreenPos();
        else
            if (rp.prev != null)
            inVector = rp.prev.GetScreenPos();

        if (inVector.X != -1 && inVector.Y != -1)
        {
            bool there = false;
            RootedPointSideEnum where = RootedPointSideEnum.sideBest;

            if (!there && decidedside != RootedPointSideEnum.sideUp)
            {
                there = DiagramPlaced.GetSolutionPoint(p1, p2, thispixel, inVector, out otherpixel, true);
                where = RootedPointSideEnum.sideUp;

            }

            if (!there && decidedside != RootedPointSideEnum.sideRight)
            {
                there = DiagramPlaced.GetSolutionPoint(p2, p3, thispixel, inVector, out otherpixel, true);
                where = RootedPointSideEnum.sideRight;

            }

            if (!there && decidedside != RootedPointSideEnum.sideBottom)
            {
                there = DiagramPlaced.GetSolutionPoint(p3, p4, thispixel, inVector, out otherpixel, true);
                where = RootedPointSideEnum.sideBottom;

            }

            if (!there && decidedside != RootedPointSideEnum.sideLeft)
            {
                there=DiagramPlaced.GetSolutionPoint(p1, p4, thispixel, inVector, out otherpixel, true);
                where = RootedPointSideEnum.sideLeft;
            }

            if (there)
            {
                rp.x = otherpixel.X - GetMiddlePoint().X;
                rp.y = otherpixel.Y - this.GetTop();
                rp.SideToUse = (int)where;
            }

        }

    }

}

  [UmlElement(Id="7b0878c1-6e68-4803-8e39-fc687a106d35")]
  [UmlMetaAttribute("isQuery", true)]
  public string GetWebColor() {
    int effectiveColor = GetEffectiveColor();
    System.Drawing.Color c = IntToColor(effectiveColor);
    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", c.R, c.G, c.B, c.A / 255.0);
  }

  [GeneratedCode("ECO", "7.1.0.0")]
  public DiagramPlaced(IEcoServiceProvider serviceProvider) : base(serviceProvider) {
    try {
      ObjectCreated();
    }
    catch (Exception) {
      Deinitialize(serviceProvider);
      throw;
    }
  }

  [GeneratedCode("ECO", "7.1.0.0")]
  public DiagramPlaced(IContent content) : base(content) {
  }

  [GeneratedCode("ECO", "7.1.0.0")]
  public DiagramPlaced() {
    eco_Content = new EcoOfflineValues();
    ObjectCreated();
  }

  private void ObjectCreated() {
    id = Guid.NewGuid().ToString();
  }

  [GeneratedCode("ECO", "7.1.0.0")]
  public override void set_MemberByIndex(int index, object value) {
    switch (index) {
      case 2:
        RenderedWidth = (double)value;
        break;
      case 7:
        RenderedHeight = (double)value;
        break;
      default:
        base.set_MemberByIndex(index, value);
        break;
    }
  }

  [GeneratedCode("ECO", "7.1.0.0")]
  public override object get_MemberByIndex(int index) {
    switch (index) {
      case 2:
        return RenderedWidth;
      case 7:
        return RenderedHeight;
    }
    return base.get_MemberByIndex(index);
  }

  [UmlElement(Id="{1343bc1f-682e-46a8-a094-df88f667200c}", Index=2)]
  [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
  [UmlTaggedValue("Eco.HasUserCode", "True")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public double RenderedWidth {
    get {
      double result = (double)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(double));
      return result;
    }
    set {
      double oldValue = RenderedWidth;
      double newValue = value;
      bool abort = false;
      if (abort) {
      }
      else
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "RenderedWidth");
    }
  }

  [UmlElement(Id="{383a9c6b-2144-4477-8091-e55f40db6936}", Index=3)]
  [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public string id {
    get {
      return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
    }
    set {
      eco_Content.set_MemberByIndex_OfflineAware(3, value, "id");
    }
  }

  [UmlElement(Id="{4ebb5063-59db-4ea7-8310-9807b8614221}", Index=4)]
  [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public int Color {
    get {
      return (int)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(int));
    }
    set {
      eco_Content.set_MemberByIndex_OfflineAware(4, value, "Color");
    }
  }

  [UmlElement(Id="{8ce62d08-6e4e-45b6-b2ca-5176a6aefa36}", Index=5)]
  [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public int Size {
    get {
      return (int)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(int));
    }
    set {
      eco_Content.set_MemberByIndex_OfflineAware(5, value, "Size");
    }
  }

  [UmlElement(Id="{a2881436-9bc0-4443-bb7d-106ac4a08e41}", Index=6)]
  [GeneratedCode("ECO", "7.1.0.0")]
  public string LastKnownName {
    get {
      return (string)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
    }
    set {
      eco_Content.set_MemberByIndex_OfflineAware(6, value, "LastKnownName");
    }
  }

  [UmlElement(Id="{bd884cb5-38b5-4200-b80b-27d1ec920c1a}", Index=7)]
  [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
  [UmlTaggedValue("Eco.HasUserCode", "True")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public double RenderedHeight {
    get {
      double result = (double)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(double));
      return result;
    }
    set {
      double oldValue = RenderedHeight;
      double newValue = value;
      bool abort = false;
      if (abort) {
      }
      else
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "RenderedHeight");
    }
  }

  [UmlElement(Id="26393d08-91d1-4e21-9030-d217cb9af00f", Index=8)]
  [GeneratedCode("ECO", "7.1.0.0")]
  public double x {
    get {
      return (double)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(double));
    }
    set {
      eco_Content.set_MemberByIndex_OfflineAware(8, value, "x");
    }
  }

  [UmlElement(Id="71c0d2bb-da94-4ce7-9db8-e4d3bb91202d", Index=9)]
  [UmlTaggedValue("persistence", "transient")]
  [UmlTaggedValue("derived", "True")]
  [UmlTaggedValue("Eco.DerivationOCL", "self.CommentFromCloud->select(Answer='')->size>0")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public bool HasUnansweredComments {
    get {
      return (bool)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(bool));
    }
  }

  [UmlElement(Id="ba552988-c7d5-4eef-8dce-dcc1f7a9c0e5", Index=10)]
  [GeneratedCode("ECO", "7.1.0.0")]
  public double y {
    get {
      return (double)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(double));
    }
    set {
      eco_Content.set_MemberByIndex_OfflineAware(10, value, "y");
    }
  }

  [UmlElement("AssociationEnd", Id="5503ec9e-c19b-45ba-a26e-a05229444240", Index=11)]
  [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DiagramPlacedDiagramPlacedCommentFromCloudCommentFromCloud), Index=0)]
  [UmlMetaAttribute("multiplicity", "0..*")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public IEcoList<CommentFromCloud> CommentFromCloud {
    get {
      return (IEcoList<CommentFromCloud>)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(IEcoList<CommentFromCloud>));
    }
  }

  [UmlElement("AssociationEnd", Id="908c195e-0f6e-499f-8081-83c4cd876c95", Index=12)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramGenericDiagramPlacedDiagramPlacedAbstractDiagramGeneric), Index=1)]
  [UmlMetaAttribute("multiplicity", "0..1")]
  [UmlTaggedValue("Eco.DerivationOCL", "self.GetTheAbstractDiagramForThisSubClass")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [GeneratedCode("ECO", "7.1.0.0")]
  public AbstractDiagram AbstractDiagramGeneric {
    get {
      return (AbstractDiagram)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(AbstractDiagram));
    }
  }

  public struct Eco_LoopbackIndices {
    public const int Eco_FirstMember = 2;
    public const int RenderedWidth = 2;
    public const int id = 3;
    public const int Color = 4;
    public const int Size = 5;
    public const int LastKnownName = 6;
    public const int RenderedHeight = 7;
    public const int x = 8;
    public const int HasUnansweredComments = 9;
    public const int y = 10;
    public const int CommentFromCloud = 11;
    public const int AbstractDiagramGeneric = 12;
    public const int Eco_MemberCount = 13;
  }
}


}
