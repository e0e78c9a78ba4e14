/*
 * Builds an icon from the IconPart list. It first hides every frame sprite, label and icon sprite,
 * then re-enables and fills only the ones the parts ask for. Sprite names come from the
 * IconToSpriteNameDB singleton. When a Set_Frame is passed, the matching frame's labels also show
 * its shell type and pipe arrangement.
 */
using UnityEngine;

public class IconCreator : MonoBehaviour {

	public IconPart[] parts;
	public UISprite frameLeft;
	public UISprite frameRight;
	public UISprite frameMid;
	public UISprite frameWide;
	
	public UILabel frameNormalKalieber;
	public UILabel frameNormalPipecount;
	public UILabel frameNormalPipearrangement;
	public UILabel frameBogenKalieber;
	public UILabel frameBogenPipecount;
	public UILabel frameBogenPipearrangement;
	
	public UISprite[] iconSprites;
	
	/// <summary>
	/// Holds the Set_Frame from the latest CreateIt call; null means no label gets text or is
	/// re-enabled.
	/// </summary>
	private Set_Frame setFrame;
	
	/// <summary>
	/// Runs the build without a Set_Frame, so sprites are set up but no label text is written.
	/// </summary>
	[ContextMenu("CreateIt")]
	public void CreateIt()
	{
		this.CreateIt(null);
	}
	
	public void CreateIt(Set_Frame _setFrame)
	{
		setFrame = _setFrame;
		// The six labels are hidden whenever a frame is given or the first label is assigned, so
		// text from an earlier build does not stay visible.
		if( setFrame != null || frameNormalKalieber != null )
		{
			frameNormalKalieber.enabled = false;
			frameNormalPipecount.enabled = false;
			frameNormalPipearrangement.enabled = false;
			frameBogenKalieber.enabled = false;
			frameBogenPipecount.enabled = false;
			frameBogenPipearrangement.enabled = false;
		}

		this.frameLeft.enabled = false;
		this.frameRight.enabled = false;
		this.frameMid.enabled = false;	
		this.frameWide.enabled = false;
		
		int i;
		// Counts placed non-frame parts, so iconSprites are filled in the order those parts
		// appear.
		int iConIndex = 0;
		int len = this.iconSprites.Length;
		for( i = 0; i < len; i++)
		{
			this.iconSprites[i].enabled = false;
		}
		
		len = this.parts.Length;
		for( i = 0; i < len; i++ )
		{
			if( this.parts[i] == IconPart.FrameNormal )
			{
				this.frameMid.enabled = true;
				this.frameMid.spriteName = SingletonComponent<IconToSpriteNameDB>.instance.GetSpriteNameOfIconPart(this.parts[i]);
				// MakePixelPerfect resizes the NGUI sprite to the native size of the sprite just
				// assigned.
				this.frameMid.MakePixelPerfect();
				
				if( setFrame != null )
				{
					frameNormalKalieber.enabled = true;
					// These four shell types show the translated ground text in place of a type
					// name.
					if( setFrame.shellType == Set_EffectType.flameprojector
						|| setFrame.shellType == Set_EffectType.flameprojectorHeight
						|| setFrame.shellType == Set_EffectType.floor
						|| setFrame.shellType == Set_EffectType.None )
					{
						frameNormalKalieber.text = SingletonComponent<Loka>.instance.Translate("$_CONFIGURATOR_USERCONFIGURATED_GROUND");
						
					} else {
						// Every occurrence of lowercase "high" is removed from the enum name, e.g.
						// a name "abchigh" would display as "abc".
						frameNormalKalieber.text = setFrame.shellType.ToString().Replace("high",string.Empty); 
					}
					frameNormalPipecount.enabled = true;
					frameNormalPipecount.text = string.Empty;
					frameNormalPipearrangement.enabled = true;
					// Joins the x and y values with "x", so an arrangement of (3, 4) shows as
					// "3x4".
					frameNormalPipearrangement.text = setFrame.pipeArrangement.x+"x"+setFrame.pipeArrangement.y;
				}
				
			} else if( this.parts[i] == IconPart.FrameWide ) {
				this.frameWide.enabled = true;
				this.frameWide.spriteName = SingletonComponent<IconToSpriteNameDB>.instance.GetSpriteNameOfIconPart(this.parts[i]);
				this.frameWide.MakePixelPerfect();
				
				if( setFrame != null )
				{
					frameBogenKalieber.enabled = true;
					if( setFrame.shellType == Set_EffectType.flameprojector
						|| setFrame.shellType == Set_EffectType.flameprojectorHeight
						|| setFrame.shellType == Set_EffectType.floor
						|| setFrame.shellType == Set_EffectType.None )
					{
						frameBogenKalieber.text = SingletonComponent<Loka>.instance.Translate("$_CONFIGURATOR_USERCONFIGURATED_GROUND");
						
					} else {
						frameBogenKalieber.text = setFrame.shellType.ToString().Replace("high",string.Empty); 
					}
						
					frameBogenPipecount.enabled = true;
					frameBogenPipecount.text = string.Empty;
					frameBogenPipearrangement.enabled = true;
					frameBogenPipearrangement.text = setFrame.pipeArrangement.x+"x"+setFrame.pipeArrangement.y;
				}
				
			} else if( this.parts[i] == IconPart.Frameleft0
						|| this.parts[i] == IconPart.Frameleft1
						|| this.parts[i] == IconPart.Frameleft2 
						|| this.parts[i] == IconPart.Frameleft3 ) {
				// All four left variants share frameLeft, so when several appear the last one in
				// parts decides the sprite.
				this.frameLeft.enabled = true;	
				this.frameLeft.spriteName = SingletonComponent<IconToSpriteNameDB>.instance.GetSpriteNameOfIconPart(this.parts[i]);
				this.frameLeft.MakePixelPerfect();
				
			} else if( this.parts[i] == IconPart.Frameright1
						|| this.parts[i] == IconPart.Frameright2
						|| this.parts[i] == IconPart.Frameright3 ) {
				this.frameRight.enabled = true;	
				this.frameRight.spriteName = SingletonComponent<IconToSpriteNameDB>.instance.GetSpriteNameOfIconPart(this.parts[i]);
				this.frameRight.MakePixelPerfect();
				
			} else {
				// iconSprites needs at least as many entries as there are non-frame parts; any
				// extra entries stay hidden.
				iconSprites[iConIndex].enabled = true;
				iconSprites[iConIndex].spriteName = SingletonComponent<IconToSpriteNameDB>.instance.GetSpriteNameOfIconPart(this.parts[i]);
				iconSprites[iConIndex].MakePixelPerfect();
				iConIndex++;
			}
		}
	}
}
