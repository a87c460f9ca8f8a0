/*
 * A pooled letter tile on the stack board. Create resets a reused instance and wires its touch
 * listener, setSizeAndPosition sets a slide target, and once Activate has been called Update
 * slides and resizes the tile and fades in the guide colour. The touch handlers pass the tile to
 * the listener. The selection handlers drive the animator's "Selected" integer only while selected
 * is true, so repeated calls do not retrigger animations. A found word disables the tile, removes
 * it from its grid cell and hides it one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StackCell : PooledMonobehaviour {
    public delegate void CellTouchDownListener(StackCell stackCell);
    
    public StackCell top, bottom, right, left;
    public WordOrientation orientation;
    public List<CellMove> moves;
    public char letter;
    public RectTransform rectTransform;
    public GFontHolder currentGFont;
    public RTLTMPro.RTLTextMeshPro alphabetText;
    CellTouchDownListener listener;
    public GridCell gridCell;
    public int index;
    public Transform left_t, right_t, top_t, bottom_t,center;

    bool active;

    bool _StackGuide;

    public bool StackGuide
    {
        get { return _StackGuide; }
        set
        {
            _StackGuide = value;
            guideParticle.SetActive(value);
            guide_dt = 0;
        }
    }

    public bool selected = false;
    public Animator animator;
    public Image background;
    public UIColor uiColor;
    
    //==========AnimationSection==========//
    Vector3 startPosition;
    [HideInInspector]
    public Vector3 endPosition;
    float dt;
    public float scale_dt = 10f;
    /// <summary>
    /// Seconds since StackGuide was last set; Update hides the particle once this passes 2 and
    /// fades the background during the first 0.7.
    /// </summary>
    float guide_dt = 100f;
    float delay = 0;

    /// <summary>
    /// Height-to-width ratio of the tile; a width of 100 gives a height of 113.39 in getSize and
    /// Update.
    /// </summary>
    float ratio = 1.1339f;

    public GameObject guideParticle;
    
    bool disabled;

    //==========EndAnimationSection==========//
    
    public float cellw;

    public int row
    {
        // Falls back to 0 when there is no grid cell, so an unplaced tile reports the same row as
        // a tile in the first row.
        get { return (gridCell == null)? 0 : gridCell.row; }
    }

    public int col
    {
        get { return (gridCell == null)? 0 : gridCell.col; }
    }
    /// <summary>
    /// Configures the instance returned by Get, not this one, and reads only uiColor from this.
    /// Selection, guide, activity, disabled and neighbour links are reset because the returned
    /// instance may carry state from earlier use.
    /// </summary>
    public StackCell Create(Transform parent, char letter, CellTouchDownListener listener,int index){
        StackCell stackCell = Get<StackCell>(parent);
        stackCell.alphabetText.text = letter.ToString();
        stackCell.listener = listener;
        stackCell.letter = letter;
        stackCell.index = index;
        stackCell.StackGuide = false;
        stackCell.selected = false;
        stackCell.background.color = uiColor.stackLetter_normal;
        stackCell.scale_dt = 10f;
        stackCell.audioFlag = false;
        // Replaces the 0 that the StackGuide setter above just wrote.
        stackCell.guide_dt = 100;
        stackCell.guideParticle.SetActive(false);
        stackCell.active = false;
        stackCell.disabled = false;
        stackCell.top = null;
        stackCell.bottom = null;
        stackCell.right = null;
        stackCell.left = null;
        return  stackCell;
    }
    
    public void setSizeAndPosition(Vector3 position,float cellWidth, bool firstPosition=false, float delay = 0, bool shuffle = false){
        
        if(shuffle) StackGuide = false;
        
        // A first placement starts 3000 units above the target so the tile drops in; later calls
        // slide it from where it currently stands.
        if(firstPosition){
            startPosition = position + Vector3.up*3000;
        }else{
            startPosition = transform.localPosition;
        }
        transform.localPosition = startPosition;
        endPosition = position;
        // Resetting dt makes Update replay the slide from startPosition after the new delay.
        dt = 0;
        this.delay = delay;
        cellw = cellWidth;
        if (shuffle)
        {
            background.color = uiColor.stackLetter_normal;
        }    
    }
    
    public void OnTouchDown(){
        if(listener != null) listener(this);
    }
    public void OnTouchEnter(){
        if(!StackBoardController.touchDown)
            if(listener != null) listener(this);
    }
    
    public void OnSelect(){
        animator.enabled = true;
        if(!selected){
                selected = true;
                animator.SetInteger("Selected", 1);
        }
        
    }
    public void OnDeselect(){
        if(selected){
            selected = false;
            animator.SetInteger("Selected", 2);
        }
        
    }
    public void OnWordFinished(bool vertical){
        if(selected){
            selected = false;
            if (vertical)
                animator.SetInteger("Selected", 3);
            else
                animator.SetInteger("Selected", 4);
        }
    }

    public void OnDuplicatedWord(){
        if(selected)
        {
            selected = false;
            animator.SetInteger("Selected", 5);
        }
    }
    public void OnWordFounded(){
        if(selected)
        {
            StackGuide = false;
            selected = false;
            animator.SetInteger("Selected", 6);
            // Setting disabled makes isActive false at once, while DestroyMyself keeps the object
            // visible for one more second.
            disabled = true;
            gridCell.RemoveCell();
            StartCoroutine(DestroyMyself(1));
        }
    }

    IEnumerator DestroyMyself(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }

    public void OnOneLetter()
    {
        if (selected)
        {
            selected = false;
            animator.SetInteger("Selected", 7);
        }
    }
    /// <summary>
    /// Writes the backing field, so the particle stays off and guide_dt is not reset, and applies
    /// the guide colour straight away.
    /// </summary>
    public void activeGuideWithoutParticle()
    {
        _StackGuide = true;
        background.color = uiColor.guideColor;
    }
    public void Activate()
    {
        active = true;
    }

    public Vector2 getSize()
    {
        return new Vector2(cellw, cellw*ratio);
    }
    void Update(){
        if(!active) return;
        // dt advances three units per second, and the slide runs while dt - delay goes from 0 to
        // 1. Vector3.Lerp clamps its factor, so the tile then rests at endPosition. With a delay
        // of 0.6 the slide starts after 0.2 s and lasts about 0.33 s.
        dt += Time.deltaTime*3;
        if(dt >= delay){
            rectTransform.sizeDelta = new Vector2(cellw, cellw*ratio);
            transform.localPosition = Vector3.Lerp(startPosition, endPosition, dt - delay);
            // audioFlag is cleared only in Create, so the landing sound plays once per Create,
            // when the slide is 80 percent done.
            if(dt-delay>.8f && !audioFlag){
                AudioManager.instance.Item_Play(AudioManager.ItemEnum.game_falling);
                audioFlag=true;
            }
        }

        if (guideParticle.activeSelf)
        {
            guide_dt += Time.deltaTime;
            if (guide_dt > 2)
            {
                guideParticle.SetActive(false);
            }
            // Skipped while selected; at guide_dt 0.35 the colour is halfway from normal to the
            // guide colour.
            if (guide_dt <= 0.7 && !selected)
            {
                background.color = Color.Lerp(uiColor.stackLetter_normal, uiColor.guideColor,guide_dt/0.7f);
            }
        }
    }

    /// <summary>
    /// True only while the object is shown and OnWordFounded has not disabled it.
    /// </summary>
    public bool isActive => gameObject.activeSelf && !disabled;

    public bool audioFlag=false;
}
