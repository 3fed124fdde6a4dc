/*
 * Holds a story type, defaulting to friend ending, for other code.
 */
using UnityEngine;

public class EndingType : MonoBehaviour
{
    public StoryFlowData.STORY_TYPE tyep = StoryFlowData.STORY_TYPE.FRIEND_ENDING;
}
