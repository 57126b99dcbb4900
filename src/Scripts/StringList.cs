// Ingame_word_table ids of the character creation scene.
public enum StringList
{
	sm_word_word_save_btn = 276,
	sm_word_word_exit_btn = 277,
	sm_word_00278 = 278,
	sm_word_00279 = 279,
}
