#pragma warning disable 1591

namespace DraveLix.Android.Recognition {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']"
	[global::Android.Runtime.Register ("com/evsanix/recognition/Native", DoNotGenerateAcw=true)]
	public partial class Native : global::Java.Lang.Object {
		/// <summary>
		/// Declared with new, so it hides an inherited member of the same name and this type keeps
		/// its own Java class handle. It is static, so one handle serves every Native instance. It
		/// starts at zero and is set by the first read of class_ref, and later reads reuse it
		/// without another lookup.
		/// </summary>
		internal new static nint java_class_handle;

		/// <summary>
		/// JNIEnv.FindClass gets java_class_handle by ref, so it only searches for the class while
		/// the handle is still zero and then returns the stored handle. The class name here must be
		/// written exactly like the one in the Register attribute, or the lookup targets a
		/// different class or fails. The property is internal, so code elsewhere in this assembly
		/// can also use the handle.
		/// </summary>
		internal static nint class_ref {
			get {
				return global::Android.Runtime.JNIEnv.FindClass ("com/evsanix/recognition/Native", ref java_class_handle);
			}
		}

		/// <summary>
		/// Each id_ field caches one JNI method ID and starts at zero as a static nint. Zero means
		/// "not yet looked up", so none of these may be set to any other placeholder value. Each
		/// slot corresponds to one Java member of com/evsanix/recognition/Native. Renaming or
		/// removing a slot while a member still reads it breaks compilation. Giving two members one
		/// slot would make one of them call the other's Java method.
		/// </summary>
		static nint id_ctor;
		/// <summary>
		/// Every slot from here down is static, so one cached ID is shared by all Native instances
		/// and every thread, and no per-object setup is needed. nint is pointer-sized, so it is as
		/// wide as a JNI method ID on both 32-bit and 64-bit devices and an ID stored here is not
		/// truncated.
		/// </summary>
		static nint id_SC_ALL_SYMBOLOGIES_COUNT_get;
		static nint id_SC_ALL_SYMBOLOGIES_get;
		static nint id_SC_CAMERA_FACING_DIRECTION_BACK_get;
		static nint id_SC_CAMERA_FACING_DIRECTION_FRONT_get;
		static nint id_SC_CAMERA_FACING_DIRECTION_UNKNOWN_get;
		static nint id_SC_CAMERA_FOCUS_MODE_AUTO_get;
		static nint id_SC_CAMERA_FOCUS_MODE_FIXED_get;
		static nint id_SC_CAMERA_FOCUS_MODE_MANUAL_get;
		static nint id_SC_CAMERA_FOCUS_MODE_UNKNOWN_get;
		static nint id_SC_CHECKSUM_MOD_1010_get;
		static nint id_SC_CHECKSUM_MOD_103_get;
		static nint id_SC_CHECKSUM_MOD_10_get;
		static nint id_SC_CHECKSUM_MOD_1110_get;
		static nint id_SC_CHECKSUM_MOD_11_get;
		static nint id_SC_CHECKSUM_MOD_16_get;
		static nint id_SC_CHECKSUM_MOD_43_get;
		static nint id_SC_CHECKSUM_MOD_47_get;
		static nint id_SC_CHECKSUM_NONE_get;
		static nint id_SC_CODE_DIRECTION_BOTTOM_TO_TOP_get;
		static nint id_SC_CODE_DIRECTION_HORIZONTAL_get;
		static nint id_SC_CODE_DIRECTION_LEFT_TO_RIGHT_get;
		static nint id_SC_CODE_DIRECTION_NONE_get;
		static nint id_SC_CODE_DIRECTION_RIGHT_TO_LEFT_get;
		static nint id_SC_CODE_DIRECTION_TOP_TO_BOTTOM_get;
		static nint id_SC_CODE_DIRECTION_VERTICAL_get;
		static nint id_SC_CODE_LOCATION_HINT_get;
		static nint id_SC_CODE_LOCATION_IGNORE_get;
		static nint id_SC_CODE_LOCATION_RESTRICT_get;
		static nint id_SC_COMPOSITE_FLAG_GS1_A_get;
		static nint id_SC_COMPOSITE_FLAG_GS1_B_get;
		static nint id_SC_COMPOSITE_FLAG_GS1_C_get;
		static nint id_SC_COMPOSITE_FLAG_LINKED_get;
		static nint id_SC_COMPOSITE_FLAG_NONE_get;
		static nint id_SC_COMPOSITE_FLAG_UNKNOWN_get;
		static nint id_SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get;
		static nint id_SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get;
		static nint id_SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get;
		static nint id_SC_DEVICE_ORIENTATION_PORTRAIT_get;
		static nint id_SC_DEVICE_ORIENTATION_UNKNOWN_get;
		static nint id_SC_FOCUS_RANGE_FAR_get;
		static nint id_SC_FOCUS_RANGE_FULL_get;
		static nint id_SC_FOCUS_RANGE_NEAR_get;
		static nint id_SC_FOCUS_TRIGGER_AT_POINT_get;
		static nint id_SC_FOCUS_TRIGGER_CONTINUOUS_get;
		static nint id_SC_FOCUS_TRIGGER_NONE_get;
		/// <summary>
		/// Among the upper-case SC_ and SP_ slots, this name is the only one with a _set slot next
		/// to its _get slot. That makes two distinct slots for two Java members, and they must stay
		/// apart even though their names differ only at the end.
		/// </summary>
		static nint id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get;
		static nint id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set_I;
		static nint id_SC_IMAGE_FORMAT_GRAY_get;
		static nint id_SC_IMAGE_FORMAT_RGB_get;
		static nint id_SC_IMAGE_FORMAT_YUV_get;
		static nint id_SC_IMAGE_LAYOUT_ARGB_8U_get;
		static nint id_SC_IMAGE_LAYOUT_GRAY_8U_get;
		static nint id_SC_IMAGE_LAYOUT_I420_8U_get;
		static nint id_SC_IMAGE_LAYOUT_RGBA_8U_get;
		static nint id_SC_IMAGE_LAYOUT_RGB_8U_get;
		static nint id_SC_IMAGE_LAYOUT_UNKNOWN_get;
		static nint id_SC_IMAGE_LAYOUT_UYVY_8U_get;
		static nint id_SC_IMAGE_LAYOUT_YPCBCR_8U_get;
		static nint id_SC_IMAGE_LAYOUT_YPCRCB_8U_get;
		static nint id_SC_IMAGE_LAYOUT_YUYV_8U_get;
		static nint id_SC_PLANE_CHANNEL_A_get;
		static nint id_SC_PLANE_CHANNEL_B_get;
		static nint id_SC_PLANE_CHANNEL_G_get;
		static nint id_SC_PLANE_CHANNEL_R_get;
		static nint id_SC_PLANE_CHANNEL_U_get;
		static nint id_SC_PLANE_CHANNEL_V_get;
		static nint id_SC_PLANE_CHANNEL_Y_get;
		static nint id_SC_PRESET_ENABLE_PRE4_6_SETTINGS_get;
		static nint id_SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get;
		static nint id_SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get;
		static nint id_SC_PRESET_ENABLE_SSCC_DECODING_get;
		static nint id_SC_PRESET_ENABLE_VIN_DECODING_get;
		static nint id_SC_PRESET_NONE_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get;
		static nint id_SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get;
		static nint id_SC_SDK_FEATURE_CASE_get;
		static nint id_SC_SDK_FEATURE_HIDE_LOGO_get;
		static nint id_SC_SDK_FEATURE_OCR_get;
		static nint id_SC_SDK_FEATURE_ONLINE_VERIFICATION_get;
		static nint id_SC_SYMBOLOGY_AZTEC_get;
		static nint id_SC_SYMBOLOGY_CODABAR_get;
		static nint id_SC_SYMBOLOGY_CODE11_get;
		static nint id_SC_SYMBOLOGY_CODE128_get;
		static nint id_SC_SYMBOLOGY_CODE25_get;
		static nint id_SC_SYMBOLOGY_CODE39_get;
		static nint id_SC_SYMBOLOGY_CODE93_get;
		static nint id_SC_SYMBOLOGY_DATA_MATRIX_get;
		static nint id_SC_SYMBOLOGY_DOTCODE_get;
		static nint id_SC_SYMBOLOGY_EAN13_get;
		static nint id_SC_SYMBOLOGY_EAN8_get;
		static nint id_SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get;
		static nint id_SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get;
		static nint id_SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get;
		static nint id_SC_SYMBOLOGY_GS1_DATABAR_get;
		static nint id_SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get;
		static nint id_SC_SYMBOLOGY_KIX_get;
		static nint id_SC_SYMBOLOGY_MAXICODE_get;
		static nint id_SC_SYMBOLOGY_MICRO_PDF417_get;
		static nint id_SC_SYMBOLOGY_MSI_PLESSEY_get;
		static nint id_SC_SYMBOLOGY_PDF417_get;
		static nint id_SC_SYMBOLOGY_QR_get;
		static nint id_SC_SYMBOLOGY_RM4SCC_get;
		static nint id_SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get;
		static nint id_SC_SYMBOLOGY_UNKNOWN_get;
		static nint id_SC_SYMBOLOGY_UPCA_get;
		static nint id_SC_SYMBOLOGY_UPCE_get;
		static nint id_SC_TRACKED_OBJECT_TYPE_BARCODE_get;
		/// <summary>
		/// The SP_ slots keep their own prefix, separate from the SC_ ones above. Two slots whose
		/// names share a middle part but differ in prefix still stand for different Java members
		/// and need different IDs.
		/// </summary>
		static nint id_SP_FALSE_get;
		static nint id_SP_PARSER_TYPE_DLID_get;
		static nint id_SP_PARSER_TYPE_GS1_AI_get;
		static nint id_SP_PARSER_TYPE_HIBC_get;
		static nint id_SP_PARSER_TYPE_MRTD_get;
		static nint id_SP_PARSER_TYPE_SWISSQR_get;
		static nint id_SP_TRUE_get;
		static nint id_ScDefaultRestrictedScanAreaSizeLandscape_get;
		static nint id_ScDefaultRestrictedScanAreaSizePortrait_get;
		/// <summary>
		/// From here to the delete_ slots, every name pairs a type name with a member name, and
		/// each _get slot has a matching _set slot right after it. Keep the pair together when
		/// adding a member, so that each direction has its own slot and its own cached ID.
		/// </summary>
		static nint id_ScEncodingArray_ranges_get_J;
		static nint id_ScEncodingArray_ranges_set_JJ;
		static nint id_ScEncodingArray_size_get_J;
		static nint id_ScEncodingArray_size_set_JJ;
		static nint id_ScEncodingRange_encoding_get_J;
		static nint id_ScEncodingRange_encoding_set_JLjava_lang_String_;
		static nint id_ScEncodingRange_end_get_J;
		static nint id_ScEncodingRange_end_set_JJ;
		static nint id_ScEncodingRange_start_get_J;
		static nint id_ScEncodingRange_start_set_JJ;
		static nint id_ScError_code_get_J;
		static nint id_ScError_code_set_JJ;
		static nint id_ScError_message_get_J;
		static nint id_ScError_message_set_JLjava_lang_String_;
		static nint id_ScFocusEvent_range_get_J;
		static nint id_ScFocusEvent_range_set_JI;
		static nint id_ScFocusEvent_rect_get_J;
		static nint id_ScFocusEvent_rect_set_JJ;
		static nint id_ScFocusEvent_trigger_get_J;
		static nint id_ScFocusEvent_trigger_set_JI;
		static nint id_ScFocusOptions_auto_focus_trigger_interval_get_J;
		static nint id_ScFocusOptions_auto_focus_trigger_interval_set_JF;
		static nint id_ScFocusOptions_focus_at_point_get_J;
		static nint id_ScFocusOptions_focus_at_point_set_JI;
		static nint id_ScFocusOptions_primary_range_get_J;
		static nint id_ScFocusOptions_primary_range_set_JI;
		static nint id_ScFocusOptions_requires_initial_manual_focus_get_J;
		static nint id_ScFocusOptions_requires_initial_manual_focus_set_JI;
		static nint id_ScFocusOptions_secondary_range_get_J;
		static nint id_ScFocusOptions_secondary_range_set_JI;
		static nint id_ScFocusOptions_supported_focus_modes_get_J;
		static nint id_ScFocusOptions_supported_focus_modes_set_JI;
		static nint id_ScImagePlane_channel_get_J;
		static nint id_ScImagePlane_channel_set_JI;
		static nint id_ScImagePlane_data_get_J;
		static nint id_ScImagePlane_data_set_JarrayB;
		static nint id_ScImagePlane_height_get_J;
		static nint id_ScImagePlane_height_set_JJ;
		static nint id_ScImagePlane_pixel_stride_get_J;
		static nint id_ScImagePlane_pixel_stride_set_JJ;
		static nint id_ScImagePlane_row_stride_get_J;
		static nint id_ScImagePlane_row_stride_set_JJ;
		static nint id_ScImagePlane_subsampling_x_get_J;
		static nint id_ScImagePlane_subsampling_x_set_JJ;
		static nint id_ScImagePlane_subsampling_y_get_J;
		static nint id_ScImagePlane_subsampling_y_set_JJ;
		static nint id_ScImagePlane_width_get_J;
		static nint id_ScImagePlane_width_set_JJ;
		static nint id_ScObjectTrackerDebugCallbacks_on_object_created_get_J;
		static nint id_ScObjectTrackerDebugCallbacks_on_object_created_set_JJ;
		static nint id_ScObjectTrackerDebugCallbacks_on_object_deleted_get_J;
		static nint id_ScObjectTrackerDebugCallbacks_on_object_deleted_set_JJ;
		/// <summary>
		/// ScPointF_x and ScPoint_x share the member name but carry different type names, so they
		/// are separate slots. Merging them would let one type's access reach the other type's Java
		/// method.
		/// </summary>
		static nint id_ScPointF_x_get_J;
		static nint id_ScPointF_x_set_JF;
		static nint id_ScPointF_y_get_J;
		static nint id_ScPointF_y_set_JF;
		static nint id_ScPoint_x_get_J;
		static nint id_ScPoint_x_set_JI;
		static nint id_ScPoint_y_get_J;
		static nint id_ScPoint_y_set_JI;
		static nint id_ScProcessFrameResult_frame_id_get_J;
		static nint id_ScProcessFrameResult_frame_id_set_JJ;
		static nint id_ScProcessFrameResult_status_get_J;
		static nint id_ScProcessFrameResult_status_set_JI;
		static nint id_ScQuadrilateral_bottom_left_get_J;
		static nint id_ScQuadrilateral_bottom_left_set_JJ;
		static nint id_ScQuadrilateral_bottom_right_get_J;
		static nint id_ScQuadrilateral_bottom_right_set_JJ;
		static nint id_ScQuadrilateral_top_left_get_J;
		static nint id_ScQuadrilateral_top_left_set_JJ;
		static nint id_ScQuadrilateral_top_right_get_J;
		static nint id_ScQuadrilateral_top_right_set_JJ;
		static nint id_ScRectangleF_position_get_J;
		static nint id_ScRectangleF_position_set_JJ;
		static nint id_ScRectangleF_size_get_J;
		static nint id_ScRectangleF_size_set_JJ;
		static nint id_ScSizeF_height_get_J;
		static nint id_ScSizeF_height_set_JF;
		static nint id_ScSizeF_width_get_J;
		static nint id_ScSizeF_width_set_JF;
		static nint id_SpData_c_str_get_J;
		static nint id_SpData_c_str_set_JLjava_lang_String_;
		static nint id_SpData_data_get_J;
		static nint id_SpData_data_set_JarrayB;
		static nint id_SpData_flags_get_J;
		static nint id_SpData_flags_set_JI;
		static nint id_SpData_length_get_J;
		static nint id_SpData_length_set_JJ;
		/// <summary>
		/// The fourteen delete_ slots name the same fourteen types as the new_ slots below. Each of
		/// those types also has the _get and _set pairs above, so adding a type here means adding a
		/// delete_ slot, a new_ slot and its member pairs together.
		/// </summary>
		static nint id_delete_ScEncodingArray_J;
		static nint id_delete_ScEncodingRange_J;
		static nint id_delete_ScError_J;
		static nint id_delete_ScFocusEvent_J;
		static nint id_delete_ScFocusOptions_J;
		static nint id_delete_ScImagePlane_J;
		static nint id_delete_ScObjectTrackerDebugCallbacks_J;
		static nint id_delete_ScPoint_J;
		static nint id_delete_ScPointF_J;
		static nint id_delete_ScProcessFrameResult_J;
		static nint id_delete_ScQuadrilateral_J;
		static nint id_delete_ScRectangleF_J;
		static nint id_delete_ScSizeF_J;
		static nint id_delete_SpData_J;
		/// <summary>
		/// These new_ slots follow the type names of the delete_ slots above one for one. Removing
		/// only one side of a pair leaves a member with no slot to read, and the build breaks.
		/// </summary>
		static nint id_new_ScEncodingArray;
		static nint id_new_ScEncodingRange;
		static nint id_new_ScError;
		static nint id_new_ScFocusEvent;
		static nint id_new_ScFocusOptions;
		static nint id_new_ScImagePlane;
		static nint id_new_ScObjectTrackerDebugCallbacks;
		static nint id_new_ScPoint;
		static nint id_new_ScPointF;
		static nint id_new_ScProcessFrameResult;
		static nint id_new_ScQuadrilateral;
		static nint id_new_ScRectangleF;
		static nint id_new_ScSizeF;
		static nint id_new_SpData;
		/// <summary>
		/// The lower-case sc_ and sp_ slots that follow differ from each other only in the trailing
		/// part of the name. Each one is still its own Java member and keeps its own
		/// zero-initialised ID, so two slots with similar names must never be merged.
		/// </summary>
		static nint id_sc_barcode_array_get_item_at_JJ;
		static nint id_sc_barcode_array_get_size_J;
		static nint id_sc_barcode_array_release_J;
		static nint id_sc_barcode_convert_data_to_utf8_J;
		static nint id_sc_barcode_fill_data_JarrayB;
		static nint id_sc_barcode_get_composite_flag_J;
		static nint id_sc_barcode_get_data_encoding_J;
		static nint id_sc_barcode_get_data_length_J;
		static nint id_sc_barcode_get_frame_id_J;
		static nint id_sc_barcode_get_location_J;
		static nint id_sc_barcode_get_symbol_count_J;
		static nint id_sc_barcode_get_symbology_J;
		static nint id_sc_barcode_is_color_inverted_J;
		static nint id_sc_barcode_is_gs1_data_carrier_J;
		static nint id_sc_barcode_is_recognized_J;
		/// <summary>
		/// The _release and _retain slots for sc_barcode are separate entries, as are those for the
		/// scanner session, the focus state machine, the object tracker and the symbology settings
		/// further down. Each of them caches a different method ID.
		/// </summary>
		static nint id_sc_barcode_release_J;
		static nint id_sc_barcode_retain_J;
		static nint id_sc_barcode_scanner_apply_settings_JJ;
		static nint id_sc_barcode_scanner_get_session_J;
		static nint id_sc_barcode_scanner_is_setup_complete_J;
		static nint id_sc_barcode_scanner_new_with_settings_JJ;
		static nint id_sc_barcode_scanner_release_J;
		static nint id_sc_barcode_scanner_session_clear_J;
		static nint id_sc_barcode_scanner_session_get_all_recognized_codes_J;
		static nint id_sc_barcode_scanner_session_get_last_processed_frame_id_J;
		static nint id_sc_barcode_scanner_session_get_newly_localized_codes_J;
		static nint id_sc_barcode_scanner_session_get_newly_recognized_codes_J;
		static nint id_sc_barcode_scanner_session_release_J;
		static nint id_sc_barcode_scanner_session_retain_J;
		static nint id_sc_barcode_scanner_settings_as_json_J;
		static nint id_sc_barcode_scanner_settings_clone_J;
		static nint id_sc_barcode_scanner_settings_get_code_caching_duration_J;
		static nint id_sc_barcode_scanner_settings_get_code_direction_hint_J;
		static nint id_sc_barcode_scanner_settings_get_code_duplicate_filter_J;
		static nint id_sc_barcode_scanner_settings_get_code_location_area_1d_J;
		static nint id_sc_barcode_scanner_settings_get_code_location_area_2d_J;
		static nint id_sc_barcode_scanner_settings_get_code_location_constraint_1d_J;
		static nint id_sc_barcode_scanner_settings_get_code_location_constraint_2d_J;
		static nint id_sc_barcode_scanner_settings_get_focus_mode_J;
		static nint id_sc_barcode_scanner_settings_get_max_number_of_codes_per_frame_J;
		static nint id_sc_barcode_scanner_settings_get_property_JLjava_lang_String_;
		static nint id_sc_barcode_scanner_settings_get_search_area_J;
		static nint id_sc_barcode_scanner_settings_get_symbology_settings_JI;
		static nint id_sc_barcode_scanner_settings_new_from_json_Ljava_lang_String_J;
		static nint id_sc_barcode_scanner_settings_new_with_preset_I;
		static nint id_sc_barcode_scanner_settings_release_J;
		static nint id_sc_barcode_scanner_settings_set_code_caching_duration_JI;
		static nint id_sc_barcode_scanner_settings_set_code_direction_hint_JI;
		static nint id_sc_barcode_scanner_settings_set_code_duplicate_filter_JI;
		static nint id_sc_barcode_scanner_settings_set_code_location_area_1d_JJ;
		static nint id_sc_barcode_scanner_settings_set_code_location_area_2d_JJ;
		static nint id_sc_barcode_scanner_settings_set_code_location_constraint_1d_JI;
		static nint id_sc_barcode_scanner_settings_set_code_location_constraint_2d_JI;
		static nint id_sc_barcode_scanner_settings_set_focus_mode_JI;
		static nint id_sc_barcode_scanner_settings_set_max_number_of_codes_per_frame_JJ;
		static nint id_sc_barcode_scanner_settings_set_property_JLjava_lang_String_I;
		static nint id_sc_barcode_scanner_settings_set_restricted_scan_area_JJJI;
		static nint id_sc_barcode_scanner_settings_set_search_area_JJ;
		static nint id_sc_barcode_scanner_settings_set_symbology_enabled_JII;
		static nint id_sc_barcode_scanner_wait_for_setup_completed_J;
		static nint id_sc_context_status_flag_get_message_I;
		static nint id_sc_copy_direct_uv_buffer_plane_Ljava_nio_ByteBuffer_arrayBIIIII;
		static nint id_sc_encoding_array_free_J;
		static nint id_sc_encoding_array_get_item_at_JJ;
		static nint id_sc_encoding_array_get_size_J;
		static nint id_sc_error_free_J;
		static nint id_sc_focus_state_machine_manual_focus_at_xy_JFF;
		static nint id_sc_focus_state_machine_new_J;
		static nint id_sc_focus_state_machine_release_J;
		static nint id_sc_focus_state_machine_reset_J;
		static nint id_sc_focus_state_machine_retain_J;
		static nint id_sc_focus_state_machine_set_focus_range_JII;
		static nint id_sc_focus_state_machine_update_J;
		/// <summary>
		/// sc_free_J is a separate slot from the type-specific free slots such as sc_error_free_J
		/// and sc_encoding_array_free_J. Its ID is cached on its own and is not shared with any of
		/// them.
		/// </summary>
		static nint id_sc_free_J;
		static nint id_sc_get_framework_version;
		static nint id_sc_get_information_string_I;
		static nint id_sc_image_description_get_first_plane_offset_J;
		static nint id_sc_image_description_get_first_plane_row_bytes_J;
		static nint id_sc_image_description_get_height_J;
		static nint id_sc_image_description_get_layout_J;
		static nint id_sc_image_description_get_memory_size_J;
		static nint id_sc_image_description_get_second_plane_offset_J;
		static nint id_sc_image_description_get_second_plane_row_bytes_J;
		static nint id_sc_image_description_get_width_J;
		static nint id_sc_image_description_new;
		static nint id_sc_image_description_release_J;
		static nint id_sc_image_description_set_first_plane_offset_JJ;
		static nint id_sc_image_description_set_first_plane_row_bytes_JJ;
		static nint id_sc_image_description_set_height_JJ;
		static nint id_sc_image_description_set_layout_JI;
		static nint id_sc_image_description_set_memory_size_JJ;
		static nint id_sc_image_description_set_second_plane_offset_JJ;
		static nint id_sc_image_description_set_second_plane_row_bytes_JJ;
		static nint id_sc_image_description_set_width_JJ;
		static nint id_sc_image_plane_array_get_JJ;
		static nint id_sc_image_plane_assign_JIJJJJJJ;
		static nint id_sc_image_plane_free_array_J;
		static nint id_sc_image_plane_make_array_J;
		static nint id_sc_image_plane_set_buffer_JLjava_nio_ByteBuffer_;
		static nint id_sc_is_sharp_JarrayBJII;
		static nint id_sc_license_name;
		static nint id_sc_object_tracker_is_enabled_J;
		static nint id_sc_object_tracker_new_JLcom_evsanix_recognition_NativeObjectTrackerCallback_;
		static nint id_sc_object_tracker_new_debug_JLcom_evsanix_recognition_NativeObjectTrackerCallback_JJ;
		static nint id_sc_object_tracker_release_J;
		static nint id_sc_object_tracker_retain_J;
		static nint id_sc_object_tracker_set_enabled_JI;
		static nint id_sc_point_f_make_FF;
		static nint id_sc_point_make_II;
		static nint id_sc_quadrilateral_make_JJJJ;
		static nint id_sc_recognition_context_end_frame_sequence_J;
		static nint id_sc_recognition_context_has_feature_JI;
		/// <summary>
		/// The long name is still one slot for one Java member. If any part of the name changes,
		/// every member that reads the slot must change with it, or compilation fails.
		/// </summary>
		static nint id_sc_recognition_context_new_full_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static nint id_sc_recognition_context_process_frame_JJarrayB;
		static nint id_sc_recognition_context_process_frame_address_JJJ;
		static nint id_sc_recognition_context_process_planes_JJJ;
		static nint id_sc_recognition_context_release_J;
		static nint id_sc_recognition_context_report_auto_focus_done_J;
		static nint id_sc_recognition_context_report_auto_focus_start_J;
		static nint id_sc_recognition_context_report_camera_facing_direction_JI;
		static nint id_sc_recognition_context_report_device_orientation_JI;
		static nint id_sc_recognition_context_seed_rand_JJ;
		static nint id_sc_recognition_context_set_device_name_JLjava_lang_String_;
		static nint id_sc_recognition_context_set_fake_dt_JF;
		static nint id_sc_recognition_context_set_geographical_location_JFF;
		static nint id_sc_recognition_context_start_new_frame_sequence_J;
		static nint id_sc_rectangle_f_get_center_J;
		static nint id_sc_rectangle_f_make_FFFF;
		static nint id_sc_string_array_free_J;
		static nint id_sc_string_array_get_at_JI;
		static nint id_sc_symbology_from_string_Ljava_lang_String_;
		static nint id_sc_symbology_settings_fill_active_symbol_counts_JarrayB;
		static nint id_sc_symbology_settings_get_active_symbol_counts_length_J;
		static nint id_sc_symbology_settings_get_checksums_J;
		static nint id_sc_symbology_settings_get_enabled_extensions_J;
		static nint id_sc_symbology_settings_get_symbology_J;
		static nint id_sc_symbology_settings_is_color_inverted_enabled_J;
		static nint id_sc_symbology_settings_is_enabled_J;
		static nint id_sc_symbology_settings_is_extension_enabled_JLjava_lang_String_;
		static nint id_sc_symbology_settings_release_J;
		static nint id_sc_symbology_settings_retain_J;
		static nint id_sc_symbology_settings_set_active_symbol_counts2_JarraySI;
		static nint id_sc_symbology_settings_set_checksums_JI;
		static nint id_sc_symbology_settings_set_color_inverted_enabled_JI;
		static nint id_sc_symbology_settings_set_enabled_JI;
		static nint id_sc_symbology_settings_set_extension_enabled_JLjava_lang_String_I;
		static nint id_sc_symbology_to_string_I;
		static nint id_sc_tracked_object_get_id_J;
		static nint id_sc_tracked_object_get_location_J;
		static nint id_sc_tracked_object_get_type_J;
		static nint id_sc_verify_license_key_and_restrict_settings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_J;
		/// <summary>
		/// The sp_ slots after this point follow the same rule as the sc_ ones. Each name is its
		/// own zero-initialised cache entry and must not be shared with another member.
		/// </summary>
		static nint id_sp_data_free_J;
		static nint id_sp_field_get_json_values_J;
		static nint id_sp_field_get_name_J;
		static nint id_sp_field_get_string_value_J;
		static nint id_sp_parser_free_J;
		static nint id_sp_parser_new_with_context_JIarrayJ;
		static nint id_sp_parser_parse_string_JarrayBarrayJ;
		static nint id_sp_parser_result_free_J;
		static nint id_sp_parser_result_get_error_message_J;
		static nint id_sp_parser_result_get_field_by_index_JJ;
		static nint id_sp_parser_result_get_field_by_name_JLjava_lang_String_;
		static nint id_sp_parser_result_get_fields_count_J;
		static nint id_sp_parser_result_get_json_values_J;
		static nint id_sp_parser_result_is_ok_J;
		static nint id_sp_parser_set_options_JarrayB;
		static nint id_sp_transformation_data_free_J;
		static nint id_sp_transformation_data_get_byte_value_J;
		static nint id_sp_transformation_data_get_error_message_J;
		static nint id_sp_transformation_data_get_string_value_J;
		static nint id_sp_transformation_data_get_type_J;
		static nint id_sp_transformation_data_is_ok_J;
		static nint id_sp_transformation_data_new_Ljava_lang_String_Ljava_lang_String_JarrayBJ;
		static nint id_sp_transformation_data_new_no_raw_Ljava_lang_String_Ljava_lang_String_J;
		static nint id_sp_transformation_free_J;
		static nint id_sp_transformation_from_json_JLjava_lang_String_J;
		static nint id_sp_transformation_new;
		static nint id_sp_transformation_new_with_context_JarrayJ;
		static nint id_sp_transformation_transform_data_JarrayJJarrayJ;
		/// <summary>
		/// Hands class_ref to the Java.Lang.Object base as the Java class that this wrapper stands
		/// for. Reading it also triggers the one-time class lookup if nothing has read class_ref
		/// yet.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Must return exactly typeof(Native). If a managed type derives from Native, its GetType()
		/// then differs from this value, and that is how the base tells a derived wrapper apart
		/// from a plain Native.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (Native); }
		}

		/// <summary>
		/// The runtime calls this to wrap a Java object it already holds; it does not create a new
		/// Java object. transfer tells the base constructor whether the wrapper takes over the
		/// incoming reference (TransferLocalRef or TransferGlobalRef) or leaves it with the caller
		/// (DoNotTransfer). The body is empty because the base constructor handles the reference,
		/// and the constructor is protected so only subclasses and the runtime's reflection-based
		/// activation use it.
		/// </summary>
		protected Native (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
