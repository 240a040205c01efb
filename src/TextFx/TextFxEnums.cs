/*
 * Declares the enums shared by the text-animation code: how values progress, anchor positions,
 * transform space, finish actions, target implementations, which letters to animate, looping,
 * animation data categories and letter states. Each enum numbers its members from zero in
 * declaration order, except TEXTFX_IMPLEMENTATION.
 */
using UnityEngine;

namespace TextFx
{
	public enum ValueProgression
	{
		Constant,
		Random,
		Eased,
		EasedCustom
	}

	public enum OBJ_POS
	{
		CENTER,
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_RIGHT,
		BOTTOM_LEFT
	}
	
	public enum TRANSFORM_SPACE
	{
		LOCAL,
		WORLD
	}

	public enum ON_FINISH_ACTION
	{
		NONE,
		DISABLE_OBJECT,
		DESTROY_OBJECT,
		RESET_ANIMATION
	}

	public enum TEXTFX_IMPLEMENTATION
	{
		/// <summary>
		/// ALL is set to -1, so NONE becomes 0, UGUI 1, NGUI 2, NATIVE 3, TMP 4 and TMP_UGUI 5.
		/// </summary>
		ALL = -1,
		NONE,
		UGUI,
		NGUI,
		NATIVE,
		TMP,
		TMP_UGUI
	}

	public enum TextDisplayAxis
	{
		HORIZONTAL,
		VERTICAL
	}

	public enum LETTERS_TO_ANIMATE
	{
		ALL_LETTERS,
		FIRST_LETTER,
		FIRST_LETTER_WORDS,
		FIRST_LETTER_LINES,
		LAST_LETTER,
		LAST_LETTER_WORDS,
		LAST_LETTER_LINES,
		CUSTOM,
		FIRST_WORD,
		LAST_WORD,
		NTH_WORD,
		FIRST_LINE,
		LAST_LINE,
		NTH_LINE
	}

	public enum AnimatePerOptions
	{
		LETTER,
		WORD,
		LINE
	}

	public enum LOOP_TYPE
	{
		LOOP,
		LOOP_REVERSE
	}

	/// <summary>
	/// Members take values by position, so NONE is 0 and NUM_LOOP_ITERATIONS is 20; inserting a
	/// member shifts the value of every member after it.
	/// </summary>
	public enum ANIMATION_DATA_TYPE
	{
		NONE,
		ALL,
		TEXT_CHANGED,
		
		ANIMATE_ON,
		ACTION_TYPE,
		LETTER_ANCHOR,
		EASE_TYPE,
		
		COLOUR,
		POSITION,
		LOCAL_ROTATION,
		GLOBAL_ROTATION,
		LOCAL_SCALE,
		GLOBAL_SCALE,

		FORCE_SAME_START,
		WHITE_SPACES_DELAYS,
		DELAY,
		DURATION,

		AUDIO_EFFECTS,
		PARTICLE_EFFECTS,

		DELAY_EASED_RANDOM_SWITCH,

		NUM_LOOP_ITERATIONS
	}

	public enum PROGRESSION_VALUE_STATE
	{
		UNIQUE,
		REFERENCE,
		OFFSET_FROM_REFERENCE
	}

	public enum PLAY_ITEM_ASSIGNMENT
	{
		PER_LETTER,
		CUSTOM
	}

	public enum PLAY_ITEM_EVENTS
	{
		ON_START,
		ON_FINISH
	}

	public enum LETTER_ANIMATION_STATE
	{
		PLAYING,
		STOPPED,
		WAITING,
		WAITING_INFINITE,
		CONTINUING,
		CONTINUING_FINISHED
	}

	public enum ContinueType
	{
		None,
		Instant,
		EndOfLoop
	}
	
	public enum PARTICLE_EFFECT_TYPE
	{
		SHURIKEN,
		LEGACY
	}
	
	public enum AnimationTime
	{
		GAME_TIME,
		REAL_TIME
	}
}
