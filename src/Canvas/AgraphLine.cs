/*
 * Models one straight line on a zoomable canvas, stored both as screen points and as
 * zoom-independent original points, and cut into AgraphLineSegment pieces wherever a splitter line
 * meets a disconnected link. Each AgraphLink records a crossing with another line, and the line
 * can belong to an AgraphUnion that supplies its pen and splitter state. Moving an endpoint or
 * toggling Splitter sets invalidated. generateLineSegments then rebuilds the pieces, and
 * attachLineSegments re-binds them to the links. Zoom, default pens and the last zoom ratio are
 * static, so every line shares them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Agraph.Canvas
{
  public class AgraphLine : Drawable
  {
    /// <summary>
    /// Static drawing resources are shared by every line. Replacing them through the static setters
    /// changes how all lines draw.
    /// </summary>
    private static Color rootColor = Color.FromArgb(245,50,50);
    private static Brush rootBrush = new SolidBrush(rootColor);
    private static Font rootFont = new Font("Verdana",8.0f);
    private static Pen normalPen = new Pen(Color.FromArgb(50,50,50),1);
    private static Pen barrierPen = new Pen(Color.Black,2);
    private static Pen selectedPen = new Pen(Color.FromArgb(255,0,0),2);
    private static Pen deactivatedPen = new Pen(Color.FromArgb(200,200,200),1);

    /// <summary>
    /// Tolerance used by orient and FindIntersection so that nearly collinear or nearly parallel
    /// cases count as exact.
    /// </summary>
    private static double errorMargin = 0.000001;

    /// <summary>
    /// Caller-supplied identifier, returned by getId.
    /// </summary>
    private uint id;

    private Color customColor = Color.Black;

    /// <summary>
    /// Set when geometry or splitter state changes; tells generateLineSegments to rebuild the
    /// segment list.
    /// </summary>
    private bool invalidated = true;
    /// <summary>
    /// Set when segments are rebuilt or a link is added; tells attachLineSegments to re-bind links
    /// to the new segments.
    /// </summary>
    private bool linksInvalidated = true;
    private bool drawTemperature = false;
    private bool active = true;
    private bool splitter = false;
    private bool isRoot = false;
    private bool drawRoot = false;
    private bool drawDisconnect = false;
    private bool drawMerged = false;
    private bool drawSplitter = false;
    private bool drawCustomColor = false;

    private Pen customPen = new Pen(Color.Black,1);

    private bool selected = false;
    private bool isActivated = true;

    /// <summary>
    /// True only while unlink is clearing links; removeLink checks it so the list is not changed
    /// during that enumeration.
    /// </summary>
    private bool deletingLinesArray = false;

    private string name = string.Empty;

    /// <summary>
    /// Original points are screen coordinates divided by the zoom factor. SetZoom rebuilds the
    /// screen points from them.
    /// </summary>
    private PointF originalFirstPoint = new PointF();
    private PointF originalSecondPoint = new PointF();
    private PointF firstPoint = new PointF();
    private PointF secondPoint = new PointF();
    private PointF center = new PointF();
    /// <summary>
    /// Top-left corner of the root "r" label and of its hit rectangle, chosen by
    /// calculateOrientation.
    /// </summary>
    private PointF rootPoint = new PointF();
    
    private ArrayList links = new ArrayList();
    private AgraphUnion union = null;
    private ArrayList lineSegments = new ArrayList();

    /// <summary>
    /// Shared by all lines. The second constructor and SetZoom overwrite it for every instance.
    /// </summary>
    private static float zoomFactor = 1;
    /// <summary>
    /// Ratio between the previous and current zoom, kept statically so each line's segments scale
    /// by the same step.
    /// </summary>
    private static float zoomChange = 1;

    /// <summary>
    /// Assumes the incoming points are already zoomed and divides them back by the current shared
    /// zoomFactor. The initial segment spans k from 0 to the Manhattan length of the line.
    /// </summary>
    public AgraphLine(PointF start, PointF end, uint uid)
    {
      id = uid;
      originalFirstPoint.X = start.X/zoomFactor;
      originalFirstPoint.Y = start.Y/zoomFactor;
      originalSecondPoint.X = end.X/zoomFactor;
      originalSecondPoint.Y = end.Y/zoomFactor;

      firstPoint.X = start.X;
      firstPoint.Y = start.Y;
      secondPoint.X = end.X;
      secondPoint.Y = end.Y;
      calculateOrientation();
      lineSegments.Add(new AgraphLineSegment(start,end,0,calculateKFrom(end)));
    }

    public AgraphLine(PointF start, PointF end, uint uid, float zoom)
    {
      id = uid;
      // Overwrites the static zoom for all existing lines before the original points are derived
      // from it.
      zoomFactor = zoom;
      originalFirstPoint.X = start.X/zoomFactor;
      originalFirstPoint.Y = start.Y/zoomFactor;
      originalSecondPoint.X = end.X/zoomFactor;
      originalSecondPoint.Y = end.Y/zoomFactor;  

      firstPoint.X = start.X;
      firstPoint.Y = start.Y;
      secondPoint.X = end.X;
      secondPoint.Y = end.Y;
      calculateOrientation();
      lineSegments.Add(new AgraphLineSegment(start,end,0,calculateKFrom(end)));
    }

    /// <summary>
    /// Normal, barrier and selected pens all take the same colour; only their widths (1, 2, 2)
    /// still tell them apart.
    /// </summary>
    public static void setDefaultLineColor(Color defaultColor) 
    {
      normalPen = new Pen(defaultColor,1);
      barrierPen = new Pen(defaultColor,2);
      selectedPen = new Pen(defaultColor,2);
    }

    public static void setDeactivatedLineColor(Color defaultColor)
    {
      deactivatedPen = new Pen(defaultColor,1);
    }

    /// <summary>
    /// Moving an endpoint stores the new screen point and derives the unzoomed original from the
    /// shared zoom. A line already cut into several pieces is collapsed to one segment after every
    /// link drops its segments. A single piece is detached from the links and then moved in place.
    /// Either way invalidated forces generateLineSegments to recut the line.
    /// </summary>
    public void setFirstPoint(PointF newpos)
    {      
      firstPoint = newpos;
      originalFirstPoint.X = newpos.X/zoomFactor;
      originalFirstPoint.Y = newpos.Y/zoomFactor;
      // The replacement segment gets k end -1 instead of a computed length; generateLineSegments
      // later replaces it with correct intervals.
      if(lineSegments.Count > 1)
      {
        foreach(AgraphLineSegment segment in lineSegments)
        {      
          foreach(AgraphLink link in links)
          {
            link.detachSegment(segment);
          }
        }
        lineSegments.Clear();
        lineSegments.Add(new AgraphLineSegment(firstPoint,secondPoint,0,-1));
      }
      else
      {
        foreach(AgraphLink link in links)
        {
          link.detachSegment((AgraphLineSegment)lineSegments[0]);
        }
        ((AgraphLineSegment)lineSegments[0]).setFirstPoint(newpos);
      }
      invalidated = true;
    }

    /// <summary>
    /// Mirror of setFirstPoint for the other endpoint, with the same collapse-or-move rule for
    /// segments.
    /// </summary>
    public void setSecondPoint(PointF newpos) 
    {
      secondPoint = newpos;
      originalSecondPoint.X = newpos.X/zoomFactor;
      originalSecondPoint.Y = newpos.Y/zoomFactor;
      if(lineSegments.Count > 1)
      {
        foreach(AgraphLineSegment segment in lineSegments)
        {
          foreach(AgraphLink link in links)
          {
            link.detachSegment(segment);
          }
        }
        lineSegments.Clear();
        lineSegments.Add(new AgraphLineSegment(firstPoint,secondPoint,0,-1));
      }
      else
      {
        foreach(AgraphLink link in links)
        {
          link.detachSegment((AgraphLineSegment)lineSegments[0]);
        }
        ((AgraphLineSegment)lineSegments[0]).setSecondPoint(newpos);
      }
      invalidated = true;
    }

    public ArrayList getLinks() {return links;}

    public void invalidate() {invalidated = true;}

    public void generateGeomeryData() {calculateOrientation();}

    // Helper    
    public void calculateOrientation()
    {
      center.X = (firstPoint.X+secondPoint.X)/2;
      center.Y = (firstPoint.Y+secondPoint.Y)/2;
      float dx = firstPoint.X - secondPoint.X;
      float dy = firstPoint.Y - secondPoint.Y;
      // dy is tested first so that dx/dy is never computed with a zero divisor.
      if(dy != 0 && Math.Abs(dx/dy) < 2 && Math.Abs(dx/dy) > 0.5)
      {
        if(dx/dy < 0)
        {
          rootPoint.X = center.X-10;
          rootPoint.Y = center.Y-10;
        }
        else
        {
          rootPoint.X = center.X+10;
          rootPoint.Y = center.Y-10;
        }                    
      }
      else 
      {
        if(Math.Abs(dx) > Math.Abs(dy))
        {
          rootPoint.X = center.X;
          rootPoint.Y = center.Y-12;
        }
        else
        {
          rootPoint.X = center.X-12;
          rootPoint.Y = center.Y;
        }
      }
    }

    /// <summary>
    /// Screen points are rebuilt from the unzoomed originals, but segments are scaled relatively by
    /// zoomChange. For example, going from zoom 1 to 2 sets zoomChange to 2. Later lines then find
    /// zoomFactor already equal to 2 and reuse that stored ratio.
    /// </summary>
    public void SetZoom(float zoom)
    {
      firstPoint.X = originalFirstPoint.X * zoom;
      firstPoint.Y = originalFirstPoint.Y * zoom;
      secondPoint.X = originalSecondPoint.X * zoom;
      secondPoint.Y = originalSecondPoint.Y * zoom;
      if(zoomFactor != zoom)
      {
        zoomChange = zoom/zoomFactor;
        zoomFactor = zoom;        
      }
      foreach(AgraphLineSegment segment in lineSegments)
      {
        segment.zoom(zoomChange);
      }
      calculateOrientation();
    }

    public int getNrOfSegments() {return lineSegments.Count;}
    public int getSegmentIndex(int i) {return ((AgraphLineSegment)lineSegments[i]).getIndex();}
    public void clearindex()
    {
      foreach(AgraphLineSegment segment in lineSegments)
      {
        segment.clearIndex();
      }
    }
    /// <summary>
    /// Threads a running index through the segments: each segment consumes what it needs and
    /// returns the next free value. The result is the index after this line, ready to pass to the
    /// next line.
    /// </summary>
    public int updateIndex(int index)
    {
      int next = index;
      foreach(AgraphLineSegment segment in lineSegments)
      {
        next = segment.updateIndex(next);
      }
      return next;
    }
    public int getMatrixIndex(int index) {return ((AgraphLineSegment)lineSegments[index]).getIndex();}

    public uint getId() {return id;}

    // Getters
    public String Name {get {return name;} set {name = value;}}
    public bool DrawTemperature {get{return drawTemperature;} set{drawTemperature = value;}}
    /// <summary>
    /// Setting a colour also recolours the union, if any, and switches Draw to the custom pen when
    /// the line has no union.
    /// </summary>
    public Color CustomColor {get {return customColor;} set 
    {
      customColor = value; 
      customPen.Color = value; 
      if(union != null) union.UnionColor = value;      
      drawCustomColor = true;
    }}    
    public bool Active {get {return active;} set {active = value;}}
    /// <summary>
    /// While the line is in a union, the union's splitter state wins over the line's own flag.
    /// </summary>
    public bool Splitter 
    {
      get
      {
        if(union != null)
          return union.Splitter;
        else
          return splitter;
      } 
      set
      {
        // The setter compares the line's own field, not the union-aware getter, and does nothing
        // when the value is unchanged.
        if(splitter != value)
        {
          splitter = value;
          foreach(AgraphLink link in links)
          {
            // Each non-union link learns the new role. Links that end up disconnected lose their
            // segments so they get reattached after the line is recut.
            if(link.unionLink() == false)
              link.setSplitterLine(this,value);
            link.updateConnectedLines();
            if(link.Connected == false)
              link.detachSegments();
          }
          // Pushes the change to the union only when the union differs, avoiding a redundant
          // write.
          if(union != null && union.Splitter != value)
            union.Splitter = value;
          invalidated = true;
        }
      }
    }

    public bool IsRoot {get {return isRoot;} set {isRoot = value;}}
    public bool DrawRoot {get {return drawRoot;} set {drawRoot = value;}}
    public bool DrawDisconnect {get {return drawDisconnect;} set {drawDisconnect = value;}}
    public bool DrawMerged {get {return drawMerged;} set {drawMerged = value;}}
    public bool DrawSplitter {get {return drawSplitter;} set {drawSplitter = value;}}
    public PointF getFirstPoint() {return firstPoint;}
    public PointF getSecondPoint() {return secondPoint;}
    public PointF getOriginalFirstPoint() {return originalFirstPoint;}
    public PointF getOriginalSecondPoint() {return originalSecondPoint;}

    // Proximity
    public ArrayList proximity()
    {
      ArrayList result = new ArrayList();
      Size size2 =new Size(15,15);

      result.Add(new RectangleF(new PointF(firstPoint.X-7,firstPoint.Y-7),size2));
      result.Add(new RectangleF(new PointF(secondPoint.X-7,secondPoint.Y-7),size2));
      
      foreach(AgraphLink link in links)
      {
        if(link.Connected == false)
        {
          PointF crossing = link.intersection();
          result.Add(new RectangleF(new PointF(crossing.X-7,crossing.Y-7),size2));
        }
      }

      foreach(AgraphLineSegment segment in lineSegments)
        result.AddRange(segment.proximity());

      if(drawRoot)
        result.Add(new RectangleF(rootPoint,size2));
      return result;
    }

    /// <summary>
    /// Uses the whole union's hit area when the line is a member, so the group reacts as one.
    /// </summary>
    public ArrayList unionProximity()
    {
      if(union == null)
        return proximity();
      else
        return union.proximity();
    }

    /// <summary>
    /// Returns the sign of the cross product (q-p)x(r-p), treating values within errorMargin as 0.
    /// For example, p=(0,0), q=(1,0), r=(0,1) gives 1*1-0*0 = 1, so the result is 1.
    /// </summary>
    private static int orient(PointF p, PointF q, PointF r)
    {
      if((q.X-p.X)*(r.Y-p.Y) > (r.X-p.X)*(q.Y-p.Y)+errorMargin)
        return 1;
      else if((q.X-p.X)*(r.Y-p.Y) < (r.X-p.X)*(q.Y-p.Y)-errorMargin)
        return -1;
      return 0;
    }

    /// <summary>
    /// Manhattan distance from firstPoint, used as the position parameter k along the line. For
    /// example, from (0,0) to (3,4) it gives 7.
    /// </summary>
    public double calculateKFrom(PointF point)
    {
      return Math.Abs(point.X-firstPoint.X)+Math.Abs(point.Y-firstPoint.Y);
    }

    /// <summary>
    /// Segment crossing test: each line's endpoints must lie on different sides of the other line.
    /// Touching counts, because an orient value of 0 differs from 1 or -1. Collinear lines give
    /// equal values and return false.
    /// </summary>
    public bool LineIntersect(AgraphLine line)
    {

      if(orient(firstPoint,secondPoint,line.getFirstPoint()) == orient(firstPoint,secondPoint,line.getSecondPoint()))
        return false;
      
      if(orient(line.getFirstPoint(),line.getSecondPoint(),firstPoint) == orient(line.getFirstPoint(),line.getSecondPoint(),secondPoint))
        return false;
      
      return true;
    }

    /// <summary>
    /// Intersects the two infinite lines written as Ax+By=C using Cramer's rule. It does not check
    /// whether the point lies within either segment.
    /// </summary>
    public PointF FindIntersection(AgraphLine line)
    {
      double A1 = secondPoint.Y-firstPoint.Y;
      double B1 = firstPoint.X-secondPoint.X;
      double C1 = A1*firstPoint.X+B1*firstPoint.Y;

      double A2 = line.secondPoint.Y-line.firstPoint.Y;
      double B2 = line.firstPoint.X-line.secondPoint.X;
      double C2 = A2*line.firstPoint.X+B2*line.firstPoint.Y;

      double det = A1*B2-A2*B1;

      // Parallel or coincident lines return (0,0).
      if(Math.Abs(det) < errorMargin)
      {
        return new PointF(0,0);
      }
      else
      {
        return new PointF((float)((B2*C1-B1*C2)/det),(float)((A1*C2-A2*C1)/det));
      }
    }

    /// <summary>
    /// Pen priority: selection overrides everything. Then come the merged, splitter and disconnect
    /// views. Then the normal view picks a temperature drawing, the union pen, the custom pen or
    /// the default pen. The root label is drawn last in every mode.
    /// </summary>
    public override void Draw(Graphics g)
    {
      Pen pen = null;
      if(selected)
      {
        pen = selectedPen;
        foreach(AgraphLineSegment segment in lineSegments)
          segment.draw(g,pen);
      }
      else
      {
        if(drawDisconnect || drawMerged || drawSplitter)
        {                    
          if(drawMerged && union != null)
            pen = union.getUnionPen();
          else if(drawSplitter && splitter) 
            pen = barrierPen;
          else
            pen = deactivatedPen;

          // In the pure disconnect view, segments draw with their own styling rather than the
          // chosen pen.
          if(drawDisconnect && !drawMerged && !drawSplitter)
          {
            foreach(AgraphLineSegment segment in lineSegments)
              segment.draw(g);
          }
          else  
          {
            foreach(AgraphLineSegment segment in lineSegments)
              segment.draw(g,pen);
          }
          if(drawDisconnect || drawSplitter)
          {
            foreach(AgraphLink link in links)
            {
              // Only the link's first line draws the marker, so each crossing is circled once even
              // though both lines hold the link.
              if(link.isFirstLine(this) && link.isWithinSegement())
              {  
                PointF point = link.intersection();
                if(link.Connected == false && (drawDisconnect || link.isSplitterLink()))
                {
                  g.DrawEllipse(selectedPen,point.X-4,point.Y-4,8,8);
                }
              }
            }
          }
        }
        else
        {
          if(isActivated)  
          {
            if(drawTemperature)
            {
              foreach(AgraphLineSegment segment in lineSegments)
                segment.draw(g);
            }
            else
            {
              if(union != null)
                pen = union.getUnionPen();
              else
              {
                if(drawCustomColor)
                  pen = customPen;
                else
                  pen = normalPen;
              }
              foreach(AgraphLineSegment segment in lineSegments)
                segment.draw(g,pen);
            }
          }
          else  
          {
            foreach(AgraphLineSegment segment in lineSegments)
              segment.draw(g,deactivatedPen);
          }
        }
      }
      if(isRoot && drawRoot)
      {
        g.DrawString("r",rootFont,rootBrush,rootPoint);
      }
    }

    /// <summary>
    /// A click hits when it lies strictly between the endpoints along the dominant axis and within
    /// 5 pixels of the infinite line. For example, for (0,0)-(100,0) and click (50,3), dist =
    /// |100*(0-3)|/100 = 3, so it is a hit. A zero-length line never hits, because the strict range
    /// test fails before any division.
    /// </summary>
    public override bool Hit(Point point)
    {
      bool hit = false;
      double partDist = 5;
      PointF p1 = firstPoint;
      PointF p2 = secondPoint;
      float dirX = p2.X - p1.X;
      float dirY = p2.Y - p1.Y;
      if(Math.Abs(dirX) < Math.Abs(dirY))
      {
        if(p2.Y > p1.Y)
        {
          if(point.Y < p2.Y && point.Y > p1.Y)
          {
            // Perpendicular distance is the cross product of the direction and the offset divided
            // by the line length.
            double dist = Math.Abs(dirX*(p1.Y-point.Y) - dirY*(p1.X-point.X))/Math.Sqrt(dirX*dirX+dirY*dirY);
            if(dist < partDist) hit=true;
            else hit = false;
          }
          else
            hit = false;
        }
        else
        {
          if(point.Y > p2.Y && point.Y < p1.Y)
          {
            double dist = Math.Abs(dirX*(p1.Y-point.Y) - dirY*(p1.X-point.X))/Math.Sqrt(dirX*dirX+dirY*dirY);
            if(dist < partDist) hit=true;
            else hit = false;
          }
          else
            hit = false;
        }
      }
      else
      {
        if(p2.X > p1.X)
        {
          if(point.X < p2.X && point.X > p1.X)
          {
            double dist = Math.Abs(dirX*(p1.Y-point.Y) - dirY*(p1.X-point.X))/Math.Sqrt(dirX*dirX+dirY*dirY);
            if(dist < partDist) hit=true;
            else hit = false;
          }
          else
            hit = false;
        }
        else
        {
          if(point.X > p2.X && point.X < p1.X)
          {
            double dist = Math.Abs(dirX*(p1.Y-point.Y) - dirY*(p1.X-point.X))/Math.Sqrt(dirX*dirX+dirY*dirY);
            if(dist < partDist) hit=true;
            else hit = false;
          }
          else
            hit = false;
        }
      }
      return hit;
    }

    public override bool Hit(Rectangle rect)
    {
      return false;
    }

    public override void Select(bool selected)
    {
      this.selected = selected;
    }

    public override void SetPosition(Point point)
    {
    }

    // Union
    public void joinUnion(AgraphUnion newUnion)
    {
      newUnion.addLine(this);
      union = newUnion;
      Splitter = union.Splitter;
    }

    public void recruitNewMember(AgraphLine line)
    {
      line.joinUnion(union);
    }

    public void mergeUnion(AgraphUnion fusion)
    {
      union.joinUnion(fusion);
    }

    /// <summary>
    /// Marks the link to otherLine as connected, then merges by cases. Two free lines form a new
    /// union, which is returned. A free line joins the other line's union. Two members merge this
    /// union into the other's. Only the first case returns a non-null union.
    /// </summary>
    public AgraphUnion mergeUnion(AgraphLine otherLine)
    {
      foreach(AgraphLink link in links)
      {
        if(link.contains(otherLine))
        {
          link.Connected = true;
          break;
        }
      }
      if(independent() && otherLine.independent())
      {                
        AgraphUnion newUnion = new AgraphUnion();
        joinUnion(newUnion);        
        otherLine.joinUnion(newUnion);
        return newUnion;
      }
      else if(independent())
      {
        otherLine.recruitNewMember(this);
        return null;
      }
      else if(otherLine.independent())
      {
        recruitNewMember(otherLine);
        return null;
      }
      else
      {
        otherLine.mergeUnion(union);
        return null;
      }
    }

    /// <summary>
    /// Clears the segments' union data and drops the reference without notifying the union.
    /// leaveAndUpdateUnion instead tells the union but leaves the segments untouched.
    /// </summary>
    public void leaveUnion() 
    {
      foreach(AgraphLineSegment segment in lineSegments)
      {
        segment.clearUnion();
      }
      union = null;  
    }

    public void leaveAndUpdateUnion()
    {
      union.removeLine(this);      
      union = null;
    }

    public bool independent()
    {
      if(union == null)
        return true;
      else
        return false;
    }

    public bool sameUnionAs(AgraphLine line)
    {
      if(union == null)
        return false;
      else
        return union.isMember(line);
    }

    /// <summary>
    /// Both union helpers require a non-null union.
    /// </summary>
    public bool canSeparateFrom(AgraphLine line)
    {
      return !union.areCircular(this,line);
    }

    public AgraphUnion splitUnion(AgraphLine line)
    {      
        return union.splitUnion(this,line);      
    }

    public void createAndAttachUnionSegments()
    {
      foreach(AgraphLineSegment segment in lineSegments)
      {
        segment.createIfNoUnionSegment();
      }
    }

    /// <summary>
    /// Rebuilds segments only while invalidated. Old segments drop their links first, and
    /// linksInvalidated makes attachLineSegments re-bind them. A splitter line is cut at every
    /// disconnected splitter crossing. For example, on (0,0)-(10,0) with cuts at (3,0) and (7,0),
    /// the k intervals are [0,3], [3,7] and [7,10].
    /// </summary>
    public void generateLineSegments()
    {
      if(invalidated)
      {
        linksInvalidated = true;
        foreach(AgraphLineSegment oldSegment in lineSegments)
          oldSegment.detachLinks();
        lineSegments.Clear();
        double k = 0;
        double l = calculateKFrom(secondPoint);
        AgraphLineSegment segment = null;
        if(!splitter)
        {
          segment = new AgraphLineSegment(firstPoint,secondPoint,k,l);
          lineSegments.Add(segment);
        }
        else
        {
          // Links are sorted with a comparer bound to this line. Each new segment then starts
          // where the previous cut ended, and k carries over as the start of the next interval.
          AgraphLinkComparer comparer = new AgraphLinkComparer(this);
          links.Sort(comparer);
          PointF segmentStart = this.firstPoint;
          PointF segmentEnd = this.firstPoint;
          for(int i = 0;i<links.Count;i++)
          {
            AgraphLink link = (AgraphLink)links[i];
            if(link.isSplitterLink() && link.Connected == false)
            {
              segmentEnd = link.intersection();       
              l = calculateKFrom(segmentEnd);
              segment = new AgraphLineSegment(segmentStart,segmentEnd,k,l);
              lineSegments.Add(segment);
              k = l;
              segmentStart = segmentEnd;
            }
          }
          segmentEnd = this.secondPoint;
          l = calculateKFrom(this.secondPoint);
          segment = new AgraphLineSegment(segmentStart,segmentEnd,k,l);
          lineSegments.Add(segment);
          invalidated = false;
        }
        // The union's segments depend on the line's pieces, so it is told to refresh.
        if(union != null)
          union.invalidate();
      }
    }

    /// <summary>
    /// Returns the total count reported by the links' attachSegments, and 0 when nothing changed
    /// since the last attach. The flag is cleared either way.
    /// </summary>
    public int attachLineSegments() 
    { 
      int result = 0;
      if(linksInvalidated)
      {
        foreach(AgraphLink link in links)
        {
          result += link.attachSegments();
        }
      }
      linksInvalidated = false;
      return result;
    }

    public void addLink(AgraphLink link) 
    {
      links.Add(link);
      linksInvalidated = true;
    }

    /// <summary>
    /// Calls that arrive during unlink are ignored; unlink clears the whole list after its loop.
    /// </summary>
    public void removeLink(AgraphLink link) 
    {
      if(!deletingLinesArray)
        links.Remove(link);
    }

    public int nrOfLinks() {return links.Count;}
    public string getLinkString(int index) {return ((AgraphLink)links[index]).getLinkIndexesString();}

    /// <summary>
    /// Skips creation when a link between the two lines already exists. A new link starts
    /// disconnected if either line is a splitter, and is marked as not user-defined. If either
    /// line's own splitter field is set, the other line is invalidated so it can be recut at the
    /// new crossing.
    /// </summary>
    public void createLinkIfNotPresent(AgraphLine linkedLine)
    {
      bool exist = false;
      foreach(AgraphLink link in links)
      {
        if(link.contains(this) && link.contains(linkedLine))
        {
          exist = true;
          break;
        }
      }
      if(!exist)
      {
        AgraphLink newLink = new AgraphLink(this,linkedLine);
        if(splitter || linkedLine.Splitter)
          newLink.Connected = false;
        else
          newLink.Connected = true;
        newLink.UserDefined = false;
        if(splitter)
          linkedLine.invalidate();
        if(linkedLine.splitter)
          invalidate();
      }
    }

    public void createLink(AgraphLine linkedLine)
    {
      AgraphLink newLink = new AgraphLink(this,linkedLine);
      if(splitter || linkedLine.Splitter)
        newLink.Connected = false;
      else
        newLink.Connected = true;
      newLink.UserDefined = false;
    }
    
    /// <summary>
    /// Links whose crossing left the segment are cleared in a second pass, so the list is not
    /// changed while it is being enumerated.
    /// </summary>
    public void updateExistingLinks()
    {
      ArrayList toDelete = new ArrayList();
      foreach(AgraphLink link in links)
      {
        if(link.isWithinSegement() == false)
          toDelete.Add(link);
        else
          link.updateLink();
      }
      foreach(AgraphLink link in toDelete)
      {
        link.clearLink();
      }
    }

    public void unlink()
    {
      deletingLinesArray = true;
      foreach(AgraphLink link in links)
      {
        link.clearLink();
      }
      links.Clear();
      deletingLinesArray = false;
    }

    /// <summary>
    /// Marks the user's explicit choice with UserDefined and stops at the first link shared with
    /// the given line. connectAll and disConnectAll leave UserDefined unchanged.
    /// </summary>
    public void connect(AgraphLine line)
    {
      foreach(AgraphLink link in links)
      {
        if(link.contains(this) && link.contains(line))
        {
          link.Connected = true;
          link.UserDefined = true;
          link.updateConnectedLines();
          break;
        }
      }
    }

    public void disConnect(AgraphLine line)
    {
      foreach(AgraphLink link in links)
      {
        if(link.contains(this) && link.contains(line))
        {
          link.Connected = false;
          link.UserDefined = true;
          link.updateConnectedLines();
          break;
        }
      }
    }

    public void connectAll()
    {
      foreach(AgraphLink link in links)
      {
        link.Connected = true;
        link.updateConnectedLines();
      }
    }

    public void disConnectAll()
    {
      foreach(AgraphLink link in links)
      {
        link.Connected = false;
        link.updateConnectedLines();
      }
    }

    /// <summary>
    /// True if any link to the given line is disconnected; false when no link to it exists.
    /// </summary>
    public bool isDisconnectedFrom(AgraphLine line)
    {
      foreach(AgraphLink link in links)
      {
        if(link.contains(line) && link.Connected == false)
          return true;
      }
      return false;
    }
    
    // Segment Functions

    public AgraphLineSegment getSegment(double k) 
    {
      foreach(AgraphLineSegment segment in lineSegments)
        if(segment.withinInterval(k))
          return segment;
      return null;
    }
    
    public AgraphLineSegment getSegment(int i) {return (AgraphLineSegment)lineSegments[i];}

    public void clearUnionSegments()
    {
      foreach(AgraphLineSegment segment in lineSegments)
        segment.clearUnion();
    }

    public void regenerateLinkedUnions()
    {
      foreach(AgraphLink link in links)
      {
        link.regenerateUnions();
      }  
    }
    public void promptRegenerationOfUnion()
    {
      if(union != null)
        union.createUnionSegments();
    }
  }
}
