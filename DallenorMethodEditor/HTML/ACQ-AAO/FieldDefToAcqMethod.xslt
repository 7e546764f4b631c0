<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the field definitions of an instrument method into the clear text that the
     acquisition host keeps with the method: one "name: value" line per field. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="us-ascii" />
  <xsl:template match="/FieldDefs">
    <xsl:for-each select="Field">
      <xsl:value-of select="@Name" />
      <xsl:text>: </xsl:text>
      <xsl:value-of select="@Value" />
      <xsl:text>&#13;&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
