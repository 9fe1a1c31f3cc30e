// Adventure panel parts written in namespace RAI_IND are used by the game without a using: one global using brings them in.
global using RAI_IND;
