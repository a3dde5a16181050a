using System;

/// <summary>
/// SLE handling for clipper like editing...
/// </summary>
public enum TemplateInfo{

  LeftJust      = 1,  // Left align the data within the specified space
  DispCR        = 2,  // Display the CR symbol after a credit amount 
  /// <summary>
  /// EditMask reads these values as indexes into funcArray, matching the letters of "BCDERXZ(!A"
  /// one-based.
  /// </summary>
  SetDate       = 3,  // Convert a date to the current dateformat if possible
  BritDate      = 4,
  InsNonTemp    = 5,  // Insert non-template characters as they are typed
  DispDB        = 6,  // Display the trailing debit amount
  ZeroBlank     = 7,  // Zero blank the value if it is zero 
  NegInParen    = 8,  // Show negative numbers inside ()
  ConvUpper     = 9,
  AlphaOnly     = 10,
  /// <summary>
  /// The upper bound on the length of a generated "A" or "!" template when no template is given.
  /// </summary>
  DEFAULT_STRING_TEMPL_SIZE = 128

}

public enum FileType { 
  Auto =0,
  OpenDialog,
  SaveDialog

}

/// <summary>
/// Auto: use internal bitmaps
/// InternalBitmap: use internal bitmaps
/// CustomBitmap: use custom bitmaps specified by the user
/// </summary>
public enum ImageHandling {
  Auto = 0,
  InternalBitMap,
  CustomBitmap
}

/// <summary>
/// Type to be used for validation when there is no @PICTURE specified 
/// </summary>
public enum SLEType { 
  Auto = 0,
  Character,
  Numeric,
  Date,
  Logic,
  Unknown   // leaves the type of an existing mask as it is
}

/// <summary>
/// CalendarDoubleClickBehavior: specifies the behaviour when a doubleclick event is fired at the Picture Property
/// </summary>
public enum CalendarDoubleClickBehavior { 
  Auto = 0,
  Today,
  Calendar
}

/// <summary>
/// KeyHandling: specifies the handling when the a key is pressed when a certain dialog has been activated.
/// Auto: The explorer dialogs will ignore the key if the file exists but the save dialog will process it
/// Process: The Key will be processed by the SLE
/// Ignore: The Key value will be ignored
/// </summary>
public enum KeyHandling {
  Auto = 0,
  Process,
  Ignore
}

public enum focusBehavior {
  Auto = 0,
  Home,
  End,
  All,
  Trimmed,
  Numeric,
  RememberLast
}

public enum overwriteBehavior {
  Auto = 0,
  Always,
  Never,
  Onkey
}

public enum scrlModeBehavior {
  Auto = 0,
  Full,
  Part,
  No
}
