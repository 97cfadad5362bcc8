/*
 * Computes graph measures for a set of numbered nodes: a 0/1 connection matrix, set cell by cell,
 * becomes a matrix of shortest-path step counts. Per-node figures come from both matrices: row
 * sums, mean depth, relative asymmetry and its inverse, connection counts and control values.
 * These are summarised as min, mean and max, plus the H and H* factors. Per-node state lives in
 * parallel arrays indexed by node, and a flag per node excludes inactive nodes from counts and
 * aggregates. The expected order is construction, then SetConnection, SetActive and SetName, then
 * one of the two distance builders, then AnalyzeData, and only then the HTML table methods, which
 * read the stored figures without recomputing them.
 */
using System;
using System.Text;
using System.Collections;

namespace Agraph.Tools
{
	public class MatrixAnalyzer
	{
		/// <summary>
		/// One display name per node index, read by position alongside isNodeActive in the HTML
		/// tables.
		/// </summary>
		private ArrayList names;
		/// <summary>
		/// connections and distances are node-by-node Int32 matrices; the rest are per-node arrays
		/// of Double, except isNodeActive, which is Boolean. TDn, MDn, RA and RAinverse come from
		/// distances; NCn, CVe and CV come from connections.
		/// </summary>
		private Array connections, distances, TDn, MDn, RA,RAinverse, NCn, CVe, CV, isNodeActive;
		/// <summary>
		/// count is set only by the constructor and bounds getRA and getCV. A maxDist of -1 means
		/// no locality limit: CreateDistanceMatrix only acts on values above 1 and trimMaxdist only
		/// on values above 2.
		/// </summary>
		private int count, maxDist=-1;
		/// <summary>
		/// Set by AnalyzeData; PopulateArrays resets both to 0.
		/// </summary>
		private double H=0,Hstar=0;
		/// <summary>
		/// Set by the distance builders when some pair of active nodes was never reached.
		/// </summary>
		private bool unconnectedNodes = false;
		
		/// <summary>
		/// Aggregates over active nodes, written by AnalyzeData; iMean is the mean of RAinverse.
		/// </summary>
		private double TDnMean=0, MDnMean=0,
  RAMean=0, iMean=0, CVMean=0, CVeMean=0;
		
		/// <summary>
		/// Min starts at a large value and Max at 0, so that the first active node replaces both.
		/// PopulateArrays and each call to AnalyzeData reset them.
		/// </summary>
		private double TDnMin=1000000, MDnMin=1000000 , 
  RAMin=1000000, iMin=1000000,  CVMin=1000000, CVeMin=1000000;
		
		private double TDnMax=0, MDnMax=0, RAMax=0, iMax=0,CVMax=0, CVeMax=0;

		public MatrixAnalyzer(int nodes)
		{
			// Created first because PopulateArrays appends one default name per node to it.
			names = new ArrayList();
			PopulateArrays(nodes);
			// count is set here and not in PopulateArrays, so a later direct call to
			// PopulateArrays leaves it unchanged.
			count = nodes;
		}

		public bool UnconnectedNodes(){return unconnectedNodes;}
		public double getRAMax(){return RAMax;}
		public double getCVMin(){return CVMin;}
		public double getCVMax(){return CVMax;}
		public double getRAMin(){return RAMin;}
		/// <summary>
		/// Returns 0 for an index outside 0..count-1 instead of throwing; otherwise it returns the
		/// value CalculateDistanceStatistics last stored.
		/// </summary>
		public double getRA(int index)
		{
			double retval = 0;
			if(index>-1 && index<count)
				retval = Convert.ToDouble(RA.GetValue(index));
			return retval;
		}
		/// <summary>
		/// Same bounds rule as getRA; the value is the one CalculateConnectionStatistics last
		/// stored.
		/// </summary>
		public double getCV(int index)
		{
			double retval = 0;
			if(index>-1 && index<count)
				retval = Convert.ToDouble(CV.GetValue(index));
			return retval;
		}
		/// <summary>
		/// CreateDistanceMatrix and trimMaxdist read this value; the vertex-list builder ignores
		/// it.
		/// </summary>
		public void SetLocalityDistance(int ldist){maxDist = ldist;}

		/// <summary>
		/// Writes one direction only. The distance builders read only cells with col at or above
		/// row, while CalculateConnectionStatistics sums whole rows, so an undirected link needs
		/// both (row,col) and (col,row). Only upper bounds are checked: an index past the end is
		/// ignored, and a negative one reaches Array.SetValue, which throws.
		/// </summary>
		public void SetConnection(bool val, int row, int col)
		{
			if(row <= connections.GetUpperBound(0) && 
				col <= connections.GetUpperBound(1))
			{
				if(val)
					connections.SetValue(1, row, col);
				else
					connections.SetValue(0, row, col);
			}
		}

		/// <summary>
		/// A value stored here for an active, unlinked pair stays in place when a builder runs, and
		/// is replaced only if it exceeds the round k that reaches the pair.
		/// </summary>
		public void SetDistance(int val, int row, int col)
		{
			distances.SetValue(val, row, col);
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for an index not already present in names.
		/// </summary>
		public void SetName(string name,int index)
		{
			names[index] = name;
		}

		/// <summary>
		/// Takes effect at the next distance build and analysis; no figures are recomputed here.
		/// </summary>
		public void SetActive(bool val, int index)
		{
			isNodeActive.SetValue(val, index);
		}

		/// <summary>
		/// Fills distances by repeated relaxation: round k sets each cell still holding a larger
		/// value when the pair is reachable as a (k-1)-step pair followed by one direct link.
		/// matrixSum counts filled active cells, 1 per diagonal and 2 per symmetric pair, against
		/// activeNodes squared. Unfilled cells must start above any k reached, which the nodes
		/// value from PopulateArrays gives.
		/// </summary>
		public void CreateDistanceMatrix()
		{ 
			unconnectedNodes = false;
			int nodes = connections.GetUpperBound(0)+1,i,j,k, matrixSum, activeNodes = 0,
				activeCells,tmp,maxK;
			// A locality distance above 1 limits the paths followed to maxDist steps, rounded;
			// every node is still taken into account.
			maxK = nodes;
			// For example, maxDist 3 with 10 nodes gives maxK 4, so only rounds k=2 and k=3 run.
			// Pairs further apart stay unfilled, which also sets unconnectedNodes.
			if(maxDist>1 && nodes > (int)(maxDist+0.5))
				maxK = (int)(maxDist+0.5)+1;
			for(i=0;i<nodes;i++)
				if(Convert.ToBoolean(isNodeActive.GetValue(i)))
					activeNodes ++;
			// Every ordered pair of active nodes, diagonal included, has to end up counted in
			// matrixSum.
			activeCells = activeNodes*activeNodes;
			matrixSum = 0;
			for(i=0;i<nodes;i++)
			{
				// j starts at i, so only the upper triangle of connections is read, and each write
				// is mirrored into the lower triangle.
				for(j=i;j<nodes;j++)
				{
					if(!Convert.ToBoolean(isNodeActive.GetValue(i))||
						!Convert.ToBoolean(isNodeActive.GetValue(j)))
					{
						// Cells touching an inactive node are zeroed, so in later rounds they
						// never equal k-1, never exceed k and are never counted.
						distances.SetValue(0, i, j);
						distances.SetValue(0, j, i);
					}
					else if(i==j) 
					{
						distances.SetValue(0, i, j);
						matrixSum ++;
					}
					else if((int)connections.GetValue(i,j) == 1)
					{
						distances.SetValue(1, i, j);
						distances.SetValue(1, j, i);
						matrixSum+=2;
					}
				}
			}
			// The loop stops early once every active cell is filled. Otherwise k runs up to
			// maxK-1: nodes-1, the longest possible shortest path, or the locality distance.
			for(k=2;k<maxK && matrixSum < activeCells;)
			{
				for(i=0;i<nodes;i++)
				{
					for(j=0;j<nodes;j++)
					{
						// A cell set to k during this same round does not equal k-1, so new
						// entries are extended only in the next round.
						if((int)distances.GetValue(i,j)==k-1)
						{
							for(tmp=0;tmp<nodes;tmp++)
							{
								// i reaches tmp in k steps through j; the > k test skips cells
								// already holding a smaller or equal value, so no cell is counted
								// twice. Example: path 0-1-2 has (0,1)=1 and (1,2)=1, so round 2
								// sets (0,2) and (2,0) to 2, and matrixSum goes from 7 to 9, which
								// equals 3 squared and ends the loop.
								if((int)distances.GetValue(j,tmp)==1 &&
									(int)distances.GetValue(i,tmp)>k)
								{
									distances.SetValue(k,i,tmp);
									distances.SetValue(k,tmp,i);
									matrixSum+=2;
								}
							}
						}
					}
				}
				k++;
			}
			// Happens when the active nodes form separate groups or when the locality limit
			// stopped the rounds early.
			if(matrixSum<activeCells)
				unconnectedNodes = true;
		}

		/// <summary>
		/// Produces the same step counts by breadth-first expansion over adjacency lists: each
		/// round extends only the pairs found in the previous round instead of scanning the whole
		/// matrix. It has no locality limit, and like CreateDistanceMatrix it relies on unfilled
		/// active cells holding a value above every k reached.
		/// </summary>
		public void CreateDistanceMatrixUsingVertexList()
		{ 
			unconnectedNodes = false;
			int nodes = connections.GetUpperBound(0)+1,i,j,k, matrixSum, activeNodes = 0,
				activeCells;
			for(i=0;i<nodes;i++)
				if(Convert.ToBoolean(isNodeActive.GetValue(i)))
					activeNodes ++;
			activeCells = activeNodes*activeNodes;
			matrixSum = 0;
			// l1 starts as the list of direct links, each stored once with from below to.
			ArrayList l1 = new ArrayList();
			ArrayList l2 = new ArrayList();
			ArrayList vertexList = new ArrayList();
			// populate the adjacency list
			for(i=0;i<nodes;i++)
				vertexList.Add(new ArrayList());
			for(i=0;i<nodes;i++)
			{
				for(j=i;j<nodes;j++)
				{
					if(!Convert.ToBoolean(isNodeActive.GetValue(i))||
						!Convert.ToBoolean(isNodeActive.GetValue(j)))
					{
						distances.SetValue(0, i, j);
						distances.SetValue(0, j, i);
					}
					else if(i==j) 
					{
						distances.SetValue(0, i, j);
						matrixSum ++;
					}
					else if((int)connections.GetValue(i,j) == 1)
					{
						((ArrayList)vertexList[i]).Add(j);
						((ArrayList)vertexList[j]).Add(i);
						l1.Add(new LcPath(i,j));
						distances.SetValue(1, i, j);
						distances.SetValue(1, j, i);
						matrixSum+=2;
					}
				}
			}
			ArrayList frontier, nextFrontier;
			// frontier holds the pairs found at distance k-1 and nextFrontier collects those found
			// at distance k. The lists swap every round, and the one being filled is cleared first.
			bool switcher = true;
			for(k=2;k<nodes && matrixSum < activeCells;k++)
			{
				if(switcher)
				{
					frontier = l1;
					nextFrontier = l2;
				}
				else
				{
					frontier = l2;
					nextFrontier = l1;
				}
				switcher = !switcher;
				nextFrontier.Clear();
				// A pair (from,to) at distance k-1 is extended at both ends: a neighbour e of from
				// gives (e,to), and a neighbour e of to gives (from,e). Both ends are needed
				// because each pair is stored in one direction only.
				foreach(LcPath path in frontier)
				{
					foreach(int e in (ArrayList)vertexList[path.from])
					{
						// The > k test keeps shorter values and stops a pair found twice in one
						// round from being added or counted again.
						if((int)distances.GetValue(e,path.to) > k)
						{
							nextFrontier.Add(new LcPath(e,path.to));
							distances.SetValue(k,e,path.to);
							distances.SetValue(k,path.to,e);
							matrixSum+=2;
						}
					}
					foreach(int e in (ArrayList)vertexList[path.to])
					{
						if((int)distances.GetValue(path.from,e)>k)
						{
							nextFrontier.Add(new LcPath(path.from,e));
							distances.SetValue(k,path.from,e);
							distances.SetValue(k,e,path.from);
							matrixSum+=2;
						}
					}
					
				}
			}
			if(matrixSum<activeCells)
				unconnectedNodes = true;
		}

		/// <summary>
		/// When maxDist is above 2, caps every distance cell at maxDist, so unreached pairs still
		/// holding their large starting value count as maxDist in TDn. It first shows a modal
		/// Windows Forms message box with the value, which blocks until the box is dismissed.
		/// </summary>
		public void trimMaxdist()
		{
			int i,j;
			if(maxDist > 2)
			{
				System.Windows.Forms.MessageBox.Show(""+maxDist,"Maxdist");
				for(i=distances.GetLowerBound(0);i<=distances.GetUpperBound(0);i++)
				{
					for(j=distances.GetLowerBound(1);j<=distances.GetUpperBound(1);j++)
					{
						if((int)distances.GetValue(i,j)>maxDist)
							distances.SetValue(maxDist,i,j);
					}
				}
			}
		}

		/// <summary>
		/// Returns the stored step count widened to double, with no bounds check.
		/// </summary>
		public double GetDistance(int row, int col)
		{
			return Convert.ToInt32(distances.GetValue(row,col));
		}

		/// <summary>
		/// Replaces every array with a new one sized nodes and marks each node active. It sets each
		/// distance cell to nodes, one more than the longest possible shortest path, which the
		/// builders treat as not yet reached. It appends to names instead of replacing it, and
		/// resets all aggregates and H values.
		/// </summary>
		public void PopulateArrays(int nodes)
		{
			connections = Array.CreateInstance(System.Type.GetType("System.Int32"),nodes,nodes);
			distances = Array.CreateInstance(System.Type.GetType("System.Int32"),nodes,nodes);
			TDn = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			MDn = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			RA = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			RAinverse = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			NCn = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			CVe = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			CV = Array.CreateInstance(System.Type.GetType("System.Double"),nodes);
			isNodeActive =Array.CreateInstance(System.Type.GetType("System.Boolean"),nodes);

			for(int i = connections.GetLowerBound(0);i<=connections.GetUpperBound(0);i++)
			{
				isNodeActive.SetValue(true,i);
				for(int j = connections.GetLowerBound(1);j<=connections.GetUpperBound(1);j++)
				{
					connections.SetValue(0,i,j);
					distances.SetValue(nodes,i,j);
				}
				names.Add("NoName");
			}

			TDnMean=0;MDnMean=0;RAMean=0; iMean=0; CVMean=0; CVeMean=0;
			TDnMin=1000000;MDnMin=1000000;RAMin=1000000; iMin=1000000; 
			CVMin=1000000; CVeMin=1000000;
			TDnMax=0; MDnMax=0; RAMax=0; iMax=0; CVMax=0; CVeMax=0;
			H = 0;
			Hstar = 0;
		}

		/// <summary>
		/// Recomputes the connection figures and then the distance figures from the current
		/// matrices, so a distance builder must have run first. It then scans the active nodes for
		/// the min, max and sum of each figure. Only min and max are reset at the start; the means
		/// and H are overwritten below.
		/// </summary>
		public void AnalyzeData()
		{
			TDnMin=1000000;MDnMin=1000000;RAMin=1000000; iMin=1000000; 
			CVMin=1000000; CVeMin=1000000;
			TDnMax=0; MDnMax=0; RAMax=0; iMax=0; CVMax=0; CVeMax=0;
			CalculateConnectionStatistics();
			CalculateDistanceStatistics();
			double tmpTDnMean=0, tmpMDnMean=0 , tmpRAMean=0, tmpiMean=0, 
 tmpCVMean=0, tmpCVeMean=0;
			double aRAConst;
			int i;
			int activeNodes=0;
			double tmpValue=0;
			for(i = TDn.GetLowerBound(0);i<=TDn.GetUpperBound(0);i++)
			{
				
				if(Convert.ToBoolean(isNodeActive.GetValue(i)))
				{
					tmpValue = Convert.ToDouble(TDn.GetValue(i));
					tmpTDnMean+=tmpValue;
					if(tmpValue>TDnMax)
						TDnMax = tmpValue;
					if(tmpValue<TDnMin)
						TDnMin = tmpValue;
				
					tmpValue = Convert.ToDouble(MDn.GetValue(i));
					tmpMDnMean+=tmpValue;
					if(tmpValue>MDnMax)
						MDnMax = tmpValue;
					if(tmpValue<MDnMin)
						MDnMin = tmpValue;
				
					tmpValue = Convert.ToDouble(RA.GetValue(i));
					tmpRAMean+=tmpValue;
					if(tmpValue>RAMax)
						RAMax = tmpValue;
					if(tmpValue<RAMin)
						RAMin = tmpValue;
				
					tmpValue = Convert.ToDouble(RAinverse.GetValue(i));
					tmpiMean+=tmpValue;
					if(tmpValue>iMax)
						iMax = tmpValue;
					if(tmpValue<iMin)
						iMin = tmpValue;
				
					tmpValue = Convert.ToDouble(CV.GetValue(i));
					tmpCVMean+=tmpValue;
					if(tmpValue>CVMax)
						CVMax = tmpValue;
					if(tmpValue<CVMin)
						CVMin = tmpValue;
				
					tmpValue = Convert.ToDouble(CVe.GetValue(i));
					tmpCVeMean+=tmpValue;
					if(tmpValue>CVeMax)
						CVeMax = tmpValue;
					if(tmpValue<CVeMin)
						CVeMin = tmpValue;

					activeNodes ++;
				}
			}
			// With no active nodes every sum is 0, and each mean is 0/0, which is NaN in double
			// arithmetic.
			TDnMean = tmpTDnMean/activeNodes;
			MDnMean = tmpMDnMean/activeNodes;
			RAMean = tmpRAMean/activeNodes;
			iMean = tmpiMean/activeNodes;
			CVMean = tmpCVMean/activeNodes;
			CVeMean = tmpCVeMean/activeNodes;
			// H is the entropy of the three shares a/t, b/t and c/t (max, mean and min RA). If all
			// three are equal, H = ln3, which gives H* = 1. A zero share adds nothing, as
			// 0*ln(0) is taken to be 0.
			aRAConst = RAMax+RAMean+RAMin;
			// If all three values are 0, t is 0, every term is skipped and H is 0.
			H = -1*((RAMax>0 ? (RAMax/aRAConst)*Math.Log(RAMax/aRAConst) : 0)+(RAMean>0 ? (RAMean/aRAConst)*Math.Log(RAMean/aRAConst) : 0)+(RAMin>0 ? (RAMin/aRAConst)*Math.Log(RAMin/aRAConst) : 0));
			// H* rescales H so that ln2 maps to 0 and ln3 to 1. Example: a=0.5, b=0.3, c=0.2 gives
			// t=1, H ≈ 0.347+0.361+0.322 ≈ 1.030 and H* ≈ (1.030-0.693)/0.405 ≈ 0.83; H=0 gives H*
			// ≈ -1.71.
			Hstar = (H-Math.Log(2))/(Math.Log(3)-Math.Log(2));
		}

		/// <summary>
		/// TDn is the full row sum of distances for every node. After a build, cells touching
		/// inactive nodes are 0, but a cell left unreached keeps its starting value and enters the
		/// sum. MDn and RA use K, the active count, and are computed only for active nodes when K
		/// is above 2, since RA divides by K-2; otherwise they are 0.
		/// </summary>
		public void CalculateDistanceStatistics()
		{
			double v=0;
			int i,j;

			//how many active nodes
			int numberOfActive=0;
			for(i= isNodeActive.GetLowerBound(0);i<=distances.GetUpperBound(0);i++)
				if(Convert.ToBoolean(isNodeActive.GetValue(i)))
					numberOfActive++;

			for(i=distances.GetLowerBound(0);i<=distances.GetUpperBound(0);i++)
			{
				v = 0;
				for(j=distances.GetLowerBound(1);j<=distances.GetUpperBound(1);j++)
					v += Convert.ToDouble(distances.GetValue(i,j));
				TDn.SetValue(v,i);
			}

			for(i=distances.GetLowerBound(0);i<=distances.GetUpperBound(0);i++)
			{
				if(numberOfActive>2 && Convert.ToBoolean(isNodeActive.GetValue(i)))
				{
					// Example: path 0-1-2 with K=3. Node 0 has TD 3, MD 1.5, RA 2*0.5/1 = 1 and i
					// = 1; node 1 has TD 2, MD 1 and RA 0, so its i falls back to 0.
					MDn.SetValue((Convert.ToDouble(TDn.GetValue(i))/Convert.ToDouble(numberOfActive-1)),i);
					RA.SetValue((2.0*(Convert.ToDouble(MDn.GetValue(i))-1))/Convert.ToDouble(numberOfActive-2),i);
					// RA values within 0.001 of zero get an inverse of 0 instead of a huge or
					// infinite one.
					if(Math.Abs(Convert.ToDouble(RA.GetValue(i)))>0.001)
						RAinverse.SetValue(1/Convert.ToDouble(RA.GetValue(i)),i);
					else
						RAinverse.SetValue(0.0,i);
				}
				else
				{
					MDn.SetValue(0.0,i);
					RA.SetValue(0.0,i);
					RAinverse.SetValue(0.0,i);
				}
			}
		}

		/// <summary>
		/// NCn is each row sum of connections, and CVe is its reciprocal, or 0 for a node with no
		/// links to avoid 1/0. CV sums CVe over the nodes a row links to. Active flags are not
		/// checked, so links to inactive nodes count. Example: a star with centre 0 and leaves
		/// 1..3, linked both ways, gives the centre NCn 3, CVe 1/3, CV 3, and each leaf NCn 1, CVe
		/// 1, CV 1/3.
		/// </summary>
		public void CalculateConnectionStatistics()
		{
			double v=0;
			int i,j;
			for(i=connections.GetLowerBound(0);i<=connections.GetUpperBound(0);i++)
			{
				v = 0;
				for(j=connections.GetLowerBound(1);j<=connections.GetUpperBound(1);j++)
					v += Convert.ToDouble(connections.GetValue(i,j));
				if(v!=0)
				{
					NCn.SetValue(v,i);
					CVe.SetValue(1/v,i);
				}
				else
				{
					NCn.SetValue(0.0,i);
					CVe.SetValue(0.0,i);
				}
			}

			// Must run after the first loop, because it reads the CVe of other nodes.
			for(i=connections.GetLowerBound(0);i<=connections.GetUpperBound(0);i++)
			{
				v = 0;
				for(j=connections.GetLowerBound(1);j<=connections.GetUpperBound(1);j++)
					if(Convert.ToDouble(connections.GetValue(i,j))>0.001)
						v+=Convert.ToDouble(CVe.GetValue(j));
				CV.SetValue(v,i);
			}
		}

		/// <summary>
		/// Cuts or pads the text after a comma decimal separator; it does not round. For example,
		/// 3,14159 with 2 decimals gives "3,14", and 2,5 gives "2,50". A string with no comma gets
		/// ",00" appended. The number is written with a decimal comma in every culture.
		/// </summary>
		public string doubleToString(double number, int decimals)
		{
			// A new NumberFormatInfo is culture-independent apart from the separator set here.
			// Very large or very small values come out in exponent form without a comma and take
			// the no-comma branch.
			string tmp = Convert.ToString(number, new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "," });
			int index = tmp.IndexOfAny((",").ToCharArray(),0,tmp.Length);
			// With decimals 0 the cut keeps the comma: 3,14 gives "3,". A string exactly
			// index+1+decimals long matches no branch and is returned unchanged.
			if(index != -1 && tmp.Length > index+1+decimals)  // need to trim
				tmp = tmp.Substring(0,index+1+decimals);
			else if(index == -1)  // no decimals, NaN or something
				tmp += ",00";
			else if(tmp.Length < index+1+decimals)  // needs trailing zeroes
			{
				for(int i=tmp.Length; i < index+1+decimals;i++)
					tmp+="0";
			}
			return tmp;
		}


		/// <summary>
		/// Renders connections as an HTML table. The header holds the names, bold when active. Each
		/// node row shows its index, its name, one cell per column (the 0/1 value, or a dash for an
		/// inactive column) and NCn, CVe and CV to two decimals; inactive rows are dashes
		/// throughout. It shows the stored figures, so AnalyzeData must have run for them to match
		/// the matrix, and it ends with a short legend.
		/// </summary>
		public string HTMLTableOfConnections()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'>");
			builder.Append("<tr><td></td><td></td>");
			int j = 0;
			// names and isNodeActive are read by the same index j, so the names list lines up with
			// the node order.
			foreach(string s in names)
			{
				if(Convert.ToBoolean(isNodeActive.GetValue(j)))
					builder.Append("<td><b>"+s+"</b></td>");
				else
					builder.Append("<td>"+s+"</td>");
				j++;
			}
			builder.Append("<td><b>NCn</b></td>");
			builder.Append("<td><b>CVe</b></td>");
			builder.Append("<td><b>CV</b></td>");
			builder.Append("</tr>");
			for(int k=connections.GetLowerBound(0);k<=connections.GetUpperBound(0);k++)
			{
				if(Convert.ToBoolean(isNodeActive.GetValue(k)))
				{
					builder.Append("<td><b>"+k+"</b></td><td><b>"+names[k]+"</b></td>");
					for(int l=connections.GetLowerBound(1);l<=connections.GetUpperBound(1);l++)
					{
						builder.Append("<td>");
						if(Convert.ToBoolean(isNodeActive.GetValue(l)))
							builder.Append(Convert.ToInt32(connections.GetValue(k,l)));
						else
							builder.Append("-");
						builder.Append("</td>");
					}
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(NCn.GetValue(k)),2));
					builder.Append("</td>");

					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(CVe.GetValue(k)),2));
					builder.Append("</td>");
				
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(CV.GetValue(k)),2));
					builder.Append("</td>");
				}
				else
				{
					builder.Append("<td>" + k+ "</td><td>"+names[k]+"</td>");
					for(int l=connections.GetLowerBound(1);l<=connections.GetUpperBound(1);l++)
					{
						builder.Append("<td>");
						builder.Append("-");	
						builder.Append("</td>");
					}
					builder.Append("<td>-</td><td>-</td><td>-</td></font>");
				}
				builder.Append("</tr><tr>");
			}
			builder.Append("<table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'>");
			builder.Append("</tr>");
			builder.Append("</br>");
			builder.Append("<td>NCn </td><td> : Number of connections from actual node </td>");
			builder.Append("</tr>");
			builder.Append("<td>CV  </td><td> : Control Value </td>");
			builder.Append("</tr>");
			builder.Append("</tr>");
			return builder.ToString();
		}

		/// <summary>
		/// Same layout as the connections table, applied to distances. Each active node shows TDn,
		/// MDn, RA and i, followed by a Mean row, the H and H* values, and a legend of the formulas
		/// computed in CalculateDistanceStatistics and AnalyzeData, with K being the active node
		/// count.
		/// </summary>
		public string HTMLTableOfInternalDistance()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'>");
			builder.Append("<tr><td></td><td><b></b></td>");
			int j = 0;
			foreach(string s in names)
			{
				if(Convert.ToBoolean(isNodeActive.GetValue(j)))
					builder.Append("<td><b>"+s+"</b></td>");
				else
					builder.Append("<td>"+s+"</td>");
				j++;
			}
			builder.Append("<td><b>TDn</b></td>");
			builder.Append("<td><b>MDn</b></td>");
			builder.Append("<td><b>RA</b></td>");
			builder.Append("<td><b>i</b></td>");
			builder.Append("</tr>");
			for(int k=distances.GetLowerBound(0);k<=distances.GetUpperBound(0);k++)
			{
				if(Convert.ToBoolean(isNodeActive.GetValue(k)))
				{
					builder.Append("<td><b>"+k+"</b></td><td><b>"+names[k]+"</b></td>");
					for(int l=distances.GetLowerBound(1);l<=distances.GetUpperBound(1);l++)
					{
						builder.Append("<td>");
						if(Convert.ToBoolean(isNodeActive.GetValue(l)))
						{
							builder.Append(Convert.ToInt32(distances.GetValue(k,l)));
						}
						else
						{
							builder.Append("-");
						}
						builder.Append("</td>");
					}
					builder.Append("<td>");
					// TDn goes through StringBuilder.Append(double), so it uses the current
					// culture and is not cut to two decimals like the other columns.
					builder.Append(Convert.ToDouble(TDn.GetValue(k)));
					builder.Append("</td>");

					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(MDn.GetValue(k)),2));
					builder.Append("</td>");
				
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(RA.GetValue(k)),2));
					builder.Append("</td>");
				
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(RAinverse.GetValue(k)),2));
					builder.Append("</td>");
				}
				else
				{
					builder.Append("<td>" + k+ "</td><td>"+names[k]+"</td>");
					for(int l=distances.GetLowerBound(1);l<=distances.GetUpperBound(1);l++)
					{
						builder.Append("<td>");
						builder.Append("-");	
						builder.Append("</td>");
					}
					builder.Append("<td>-</td><td>-</td><td>-</td><td>-</td>");
				}
				builder.Append("</tr><tr>");
			}
			builder.Append("</tr>");
			builder.Append("<td><b></b></td><td><b>Mean");
			// Adds one empty cell per node column so the means line up under TDn, MDn, RA and i;
			// the matrix is square, so mixing dimension 1 and dimension 0 bounds still gives the
			// node count.
			for(int l=distances.GetLowerBound(1);l<=distances.GetUpperBound(0);l++)
				builder.Append("<td><b></b></td>");
			builder.Append("<td><b>"+doubleToString(TDnMean,2) +"</b></td><td><b>"+doubleToString(MDnMean,2)+"</b></td><td><b>"+doubleToString(RAMean,2)+"</b></td><td><b>"+doubleToString(iMean,2)+"</b></td>");
			builder.Append("</tr>");
			builder.Append("<table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'>");
			builder.Append("</tr>");
			builder.Append("</br>");
			builder.Append("<td>H ( Difference factor )</td><td> = "+doubleToString(H,2) + "</td>");
			builder.Append("</tr>");
			builder.Append("<td>H<sup>*</sup> ( Relative difference factor )</td><td> = "+doubleToString(Hstar,2)+"</td>");
			builder.Append("</tr>");

			builder.Append("<table cellpadding='5' cellspacing='1' border='0' align='center' valign='center'>");
			builder.Append("</tr>");
			builder.Append("</br>");
			builder.Append("<td>TDn </td><td> : Total Depth (TD) for actual node </td>");
			builder.Append("</tr>");
			builder.Append("<td>MDn  </td><td> : Mean Depth (MD) for actual node </td><td></td><td>MD=TD/(K-1)</td>");
			builder.Append("</tr>");
			builder.Append("<td>RA  </td><td> : Relative Asymmetry </td><td></td><td> RA=2*(MD-1)/(K-2)</td>");
			builder.Append("</tr>");
			builder.Append("<td>i  </td><td> : Integration Value </td><td></td><td> i= 1/RA</td>");
			builder.Append("</tr>");
			builder.Append("<td>K  </td><td> : Number of nodes </td>");
			builder.Append("</tr>");
			builder.Append("</tr>");
			builder.Append("<td>H  </td><td> : Difference Factor </td><td></td><td>H = - (a/t * ln(a/t) + b/t * ln(b/t) + c/t * ln(c/t))</td>");
			builder.Append("</tr>");
			builder.Append("<td>H<sup>*</sup>  </td><td> : Relative Difference Factor </td><td></td><td>H* = (H - ln2) / (ln3 - ln2)</td>");
			builder.Append("</tr>");
			builder.Append("<td>a </td><td> : Max RA </td>");
			builder.Append("</tr>");
			builder.Append("<td>b </td><td> : Mean RA </td>");
			builder.Append("</tr>");
			builder.Append("<td>c </td><td> : Min RA </td>");
			builder.Append("</tr>");
			builder.Append("<td>t </td><td> : a+b+c </td>");
			builder.Append("</tr>");
			return builder.ToString();
		}

		/// <summary>
		/// One row per node with TDn, MDn, RA, i and CV, followed by Min, Mean and Max rows from
		/// the last AnalyzeData; CVe is aggregated there but not shown here.
		/// </summary>
		public string HTMLTableOfOverView()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'>");
			builder.Append("<tr><td></td><td></td>");
			builder.Append("<td><b>TDn</b></td>");
			builder.Append("<td><b>MDn</b></td>");
			builder.Append("<td><b>RA</b></td>");
			builder.Append("<td><b>i</b></td>");
			builder.Append("<td><b>CV</b></td>");
			builder.Append("</tr>");
			for(int k=TDn.GetLowerBound(0);k<=TDn.GetUpperBound(0);k++)
			{
				if(Convert.ToBoolean(isNodeActive.GetValue(k)))
				{
					builder.Append("<td><b>"+k+"</b></td><td><b>"+names[k]+"</b></td>");
					builder.Append("<td>");
					builder.Append(Convert.ToDouble(TDn.GetValue(k)));
					builder.Append("</td>");

					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(MDn.GetValue(k)),2));
					builder.Append("</td>");
				
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(RA.GetValue(k)),2));
					builder.Append("</td>");
				
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(RAinverse.GetValue(k)),2));
					builder.Append("</td>");
					
					builder.Append("<td>");
					builder.Append(doubleToString(Convert.ToDouble(CV.GetValue(k)),2));
					builder.Append("</td>");
				}
				else
				{
					builder.Append("<td>" + k+ "</td><td>"+names[k]+"</td>");
					builder.Append("<td>"+"-"+
						"</td><td>"+"-"+
						"</td><td>"+"-"+
						"</td><td>"+"-"+
						"</td><td>"+"-"+"</td>");
				}
				builder.Append("</tr><tr>");
			}

			builder.Append("</tr>");
			// Before any AnalyzeData, or with no active node, the minimums still show their
			// 1000000 starting value.
			builder.Append("<td></td><td>Min</td>");
			builder.Append("<td>"+ doubleToString(TDnMin,2) +"</td>");
			builder.Append("<td>"+ doubleToString(MDnMin,2) +"</td>");
			builder.Append("<td>"+ doubleToString(RAMin,2) +"</td>");
			builder.Append("<td>"+ doubleToString(iMin,2) +"</td>");
			builder.Append("<td>"+ doubleToString(CVMin,2) +"</td>");
			builder.Append("</tr>");
			builder.Append("<td></td><td><b>Mean</b></td>");
			builder.Append("<td><b>"+ doubleToString(TDnMean,2) +"</b></td>");
			builder.Append("<td><b>"+ doubleToString(MDnMean,2) +"</b></td>");
			builder.Append("<td><b>"+ doubleToString(RAMean,2) +"</b></td>");
			builder.Append("<td><b>"+ doubleToString(iMean,2) +"</b></td>");
			builder.Append("<td><b>"+ doubleToString(CVMean,2) +"</b></td>");
			builder.Append("</tr>");
			builder.Append("<td></td><td>Max</td>");
			builder.Append("<td>"+ doubleToString(TDnMax,2) +"</td>");
			builder.Append("<td>"+ doubleToString(MDnMax,2) +"</td>");
			builder.Append("<td>"+ doubleToString(RAMax,2) +"</td>");
			builder.Append("<td>"+ doubleToString(iMax,2) +"</td>");
			builder.Append("<td>"+ doubleToString(CVMax,2) +"</td>");
			builder.Append("</tr>");
			return builder.ToString();
		}
	}
}
