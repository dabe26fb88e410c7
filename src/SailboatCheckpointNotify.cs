/*
 * Shows a checkpoint label whenever the level's current checkpoint number changes, filled with the
 * number just passed and the checkpoint count minus two.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatCheckpointNotify")]
public class SailboatCheckpointNotify : MonoBehaviour 
{
	public GUIDialog3DScript Dialog;
	public bool AlwaysVisible;
	
	private SailboatLevel level;
	private int checkpointNo = -1;
		
	public void Start() 
	{
		level = SailboatLevel.Current;
		Dialog.Close();
	}
	
	public void Update() 
	{
		if ( checkpointNo != level.CurrentCheckpointNo )
		{
			int prevCheckpointNo = checkpointNo;
			checkpointNo = level.CurrentCheckpointNo;
			// Only previous numbers from 0 to CheckpointsCount - 2 are labelled, so the starting
			// -1 and the last index are skipped.
			if ( prevCheckpointNo >= 0 && prevCheckpointNo < level.CheckpointsCount - 1 )
			{
				Dialog.FormatLabel( "TextCheckpoint", prevCheckpointNo, level.CheckpointsCount - 2 );
				
				if ( ! AlwaysVisible ) 
				{
					// Without AlwaysVisible, checkpoint 0 only updates the text; later ones close
					// and reopen the dialog and switch its animation off and on.
					if ( prevCheckpointNo > 0 )
					{
						Dialog.Close();
						Dialog.Show();
						Dialog.Anim.enabled = false;
						Dialog.Anim.enabled = true;
					}
				}
				else if ( ! Dialog.gameObject.active ) Dialog.Show();
			}
		}
	}
}
