/*
 * Tree node with a parent link and ArrayList children; GetNeighborsAtStep adds each node reached
 * after exactly stepNum moves up or down.
 */
using System.Collections;

public class TreeNode {

	public TreeNode parent;
	public ArrayList children;

	public TreeNode () {
		children = new ArrayList ();
	}

	public ArrayList GetNeighborsAtStep(int stepNum, ArrayList foundNeighbors) {
     	if (stepNum==0) {
          	foundNeighbors.Add (this);
              return foundNeighbors;
          } 
          // Nothing tracks visited nodes, so a walk can turn back; from a leaf with stepNum 2,
          // going up and back down adds the leaf itself, and a node can be added more than once.
          stepNum--;
          if (parent != null) {
              parent.GetNeighborsAtStep (stepNum, foundNeighbors);
          }
          for (int i=0; i<children.Count; i++) {
          	TreeNode child = children [i] as TreeNode;
          	child.GetNeighborsAtStep (stepNum, foundNeighbors);
          }

          return foundNeighbors;
    }

    public int ChildCount () {
    	return children.Count;
    }
}
