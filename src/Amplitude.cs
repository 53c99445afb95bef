/// <summary>
/// Defines the fixed vocabularies for analytics tracking: event names, the attribute keys an event
/// can carry, and value sets for context, match launch method, match end reason and friend action.
/// The attribute keys cover device, session, match, score, tutorial, settings, screen navigation,
/// shop and purchase data. There is no logic or state here. Every enum numbers its members
/// implicitly from 0 in declaration order, so inserting or reordering members shifts the number of
/// every later member.
/// </summary>
public enum AmplitudeAttribute
{
	event_type,
	event_id,
	amplitude_id,
	user_id,
	user_id_first_party,
	playfab_id,
	client_event_time,
	server_upload_time,
	event_time,
	client_upload_time,
	timezone_client,
	session_id,
	ip_address,
	app,
	device_id,
	first_party,
	environment,
	time_session,
	time_session_gameplay,
	version_name,
	is_trial,
	first_event,
	device_brand,
	device_manufacturer,
	device_model,
	os_name,
	os_version,
	language,
	country,
	device_carrier,
	screen_resolution,
	connexion_type,
	plugin_version,
	launch_method,
	pause_type,
	time_paused_sec,
	match_session_id,
	map_id,
	player_count_human,
	player_count_ai,
	player_faction,
	player_playorder,
	is_online,
	mode,
	expansion,
	/// <summary>
	/// Seats 1 and 2 record a human flag, while seats 3 to 6 record a type instead; each seat also
	/// has its own AI difficulty key.
	/// </summary>
	player_1_is_human,
	player_1_ai_difficulty,
	player_2_is_human,
	player_2_ai_difficulty,
	player_3_type,
	player_3_ai_difficulty,
	player_4_type,
	player_4_ai_difficulty,
	player_5_type,
	player_5_ai_difficulty,
	player_6_type,
	player_6_ai_difficulty,
	player_hotjoin_count,
	player_hotleave_count,
	end_reason,
	game_turn,
	score_current_player,
	score_current_player_roads,
	score_current_player_cities,
	score_current_player_monasteries,
	score_current_player_fields,
	score_current_player_gardens,
	score_P1,
	score_P2,
	score_P3,
	score_P4,
	score_P5,
	score_P6,
	map_session_id,
	score_type,
	score_value,
	rank,
	player_count,
	achievement_id,
	action,
	friend_count,
	step_id,
	step_sequence_number,
	step_status,
	time_on_step,
	is_tuto_complete,
	setting,
	value_old,
	value_new,
	origin,
	target_name,
	product_type,
	is_email_opt_in,
	context,
	screen_previous,
	screen_current,
	screen_count,
	screen_count_context,
	screen_previous_nav_action,
	screen_previous_other_action,
	time_screen_previous_sec,
	shop_session_id,
	entry_point,
	item_id,
	did_purchase,
	time_delta_startstop_sec,
	time_active_sec,
	product_id,
	item_price_currency,
	price,
	quantity,
	transaction_currency,
	revenue,
	item_view,
	item_purchase,
	item_purchase_confirmed_user,
	item_purchase_confirmed_first_party,
	purchases_outside_shop,
	dlc_id,
	entitlement
}
/// <summary>
/// Members run from APP_BOOT (0) to CREATE_TORSANIX_ACCOUNT (16), so a new event appended at the
/// end leaves existing numbers unchanged.
/// </summary>
public enum AmplitudeEvent
{
	APP_BOOT,
	MATCH_START,
	MATCH_STOP,
	PLAYER_SCORE,
	SCREEN_DISPLAY,
	SHOP_START,
	SHOP_STOP,
	SHOP_ITEMFOCUS,
	DLC_PROFILE,
	ACHIEVEMENT_UNLOCK,
	FRIEND_MANAGEMENT,
	DEBUG,
	TUTORIAL_STEP,
	SETTING_CHANGE,
	CROSSPROMO_OPENED,
	CROSSPROMO_PLAYNOW,
	CREATE_TORSANIX_ACCOUNT
}
public enum AmplitudeContext
{
	menu,
	game,
	cross_promo
}
public enum AmplitudeLaunchMethod
{
	main,
	matchmaking,
	inviteSent,
	inviteReceived
}
public enum AmplitudeEndGameReason
{
	game_over,
	quit,
	restart,
	network_error,
	time_up,
	objective_completed,
	victory,
	defeat,
	forfeit,
	/// <summary>
	/// none is the last member, with value 9, so default(AmplitudeEndGameReason) is game_over (0),
	/// not none.
	/// </summary>
	none
}
public enum AmplitudeFriendAction
{
	add,
	remove,
	invite,
	ignore
}
