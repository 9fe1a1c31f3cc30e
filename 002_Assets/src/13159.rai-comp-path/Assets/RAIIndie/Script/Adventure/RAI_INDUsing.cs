global using RAI_IND;
